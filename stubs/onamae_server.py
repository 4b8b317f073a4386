#!/usr/bin/env python3
"""スタブ: お名前.com ダイナミックDNS の2つのサーバー (IPチェックサーバーと更新サーバー) の代わり。

本物のサーバーにはここから接続できないため、クライアントが使う範囲だけを動かす小さな代用品。
- IPチェック: 平文のTCPポート (既定 65000)。接続ごとに "IPV4: <接続元アドレス>" を1行返して切断する。
- 更新サーバー: TLSのポート (既定 65010)。証明書と鍵は stubs/cert.pem, stubs/key.pem (localhost の自己署名)。
  LOGIN / MODIP / LOGOUT を "." だけの行で終わるブロックとして受け付け、"NNN メッセージ" と "." の行で応答する。
  アカウントは stubs/accounts.txt (お名前ID, パスワード, 保有するドメイン)。
  成功した MODIP は "ホスト名 アドレス" の形で記録ファイル (--records) に書き込む。
使い方: python3 stubs/onamae_server.py [--ip-port N] [--update-port N] [--records FILE]
"""
import argparse
import ipaddress
import os
import socketserver
import ssl
import threading

HERE = os.path.dirname(os.path.abspath(__file__))
MESSAGES = {0: 'COMMAND SUCCESSFUL', 1: 'COMMAND ERROR', 2: 'LOGIN ERROR',
            4: 'IP ADDRESS ERROR', 6: 'DOMAIN NOT FOUND'}


class Server(socketserver.ThreadingTCPServer):
    daemon_threads = True
    allow_reuse_address = True


class IpCheckHandler(socketserver.BaseRequestHandler):
    """接続元のアドレスを返すだけのIPチェック"""

    def handle(self):
        self.request.sendall(('IPV4: %s\n' % self.client_address[0]).encode())


class UpdateHandler(socketserver.StreamRequestHandler):
    """ダイナミックDNS 更新サーバーの1セッション"""

    def setup(self):
        self.request = self.server.context.wrap_socket(self.request, server_side=True)
        super().setup()

    def send(self, code):
        self.wfile.write(('%03d %s\n.\n' % (code, MESSAGES[code])).encode())
        self.wfile.flush()

    def read_block(self):
        """"." だけの行までを読み、(コマンド, {項目: 値}) を返す。切断時は None"""
        lines = []
        while True:
            line = self.rfile.readline()
            if not line:
                return None
            line = line.decode('utf-8', 'replace').strip()
            if line == '.':
                break
            if line:
                lines.append(line)
        fields = {}
        for line in lines[1:]:
            key, _, value = line.partition(':')
            fields[key.strip().upper()] = value.strip()
        return (lines[0].upper() if lines else ''), fields

    def handle(self):
        account = None
        self.send(0)
        while True:
            block = self.read_block()
            if block is None:
                return
            command, fields = block
            if command == 'LOGIN':
                account = self.server.accounts.get(fields.get('USERID'))
                if account is None or account[0] != fields.get('PASSWORD'):
                    account = None
                self.send(0 if account else 2)
            elif command == 'MODIP':
                self.send(self.modip(account, fields))
            elif command == 'LOGOUT':
                self.send(0)
                return
            else:
                self.send(1)

    def modip(self, account, fields):
        if account is None:
            return 1
        domain = fields.get('DOMNAME', '').lower()
        if domain not in account[1]:
            return 6
        try:
            address = str(ipaddress.IPv4Address(fields.get('IPV4', '')))
        except ValueError:
            return 4
        host = fields.get('HOSTNAME', '').lower()
        self.server.record('%s.%s' % (host, domain) if host else domain, address)
        return 0


def read_accounts(path):
    """お名前ID -> (パスワード, 保有するドメインの集合)"""
    accounts = {}
    with open(path, encoding='utf-8') as f:
        for line in f:
            if line.strip() and not line.startswith('#'):
                user, password, domains = line.rstrip('\n').split('\t')
                accounts[user] = (password, {d.strip().lower() for d in domains.split(',')})
    return accounts


def main():
    parser = argparse.ArgumentParser(description='お名前.com ダイナミックDNS サーバーの代用品')
    parser.add_argument('--ip-port', type=int, default=65000)
    parser.add_argument('--update-port', type=int, default=65010)
    parser.add_argument('--accounts', default=os.path.join(HERE, 'accounts.txt'))
    parser.add_argument('--records', default='records.txt')
    args = parser.parse_args()

    lock = threading.Lock()

    def record(host, address):
        with lock:
            records = {}
            if os.path.exists(args.records):
                with open(args.records, encoding='utf-8') as f:
                    records = dict(line.split() for line in f if line.strip())
            records[host] = address
            with open(args.records, 'w', encoding='utf-8') as f:
                f.writelines('%s %s\n' % item for item in sorted(records.items()))

    update = Server(('127.0.0.1', args.update_port), UpdateHandler)
    update.context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    update.context.load_cert_chain(os.path.join(HERE, 'cert.pem'), os.path.join(HERE, 'key.pem'))
    update.accounts = read_accounts(args.accounts)
    update.record = record
    ipcheck = Server(('127.0.0.1', args.ip_port), IpCheckHandler)
    threading.Thread(target=update.serve_forever, daemon=True).start()
    print('IPチェック 127.0.0.1:%d / 更新 127.0.0.1:%d (記録: %s)'
          % (ipcheck.server_address[1], update.server_address[1], os.path.abspath(args.records)), flush=True)
    ipcheck.serve_forever()


if __name__ == '__main__':
    main()
