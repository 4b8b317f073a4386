// スタブ: Windows Script Host の COM ライブラリ (IWshRuntimeLibrary) の代わり。
// Form1.cs が using で名前空間を取り込んでいるだけで、そのメンバーは何も呼ばれていない。
// 名前空間を成立させるための空のクラスだけを置く。
namespace IWshRuntimeLibrary
{
    /// <summary>
    /// WshShell の代わり (メンバーなし)
    /// </summary>
    public class WshShell
    {
    }
}
