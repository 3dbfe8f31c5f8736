#!/usr/bin/env python3
"""Stand-in for a Growl server, which this machine lacks: a GNTP listener on 127.0.0.1 (port 23053,
or the first argument) that answers every REGISTER and NOTIFY with -OK and prints one line per
message: type, application, notification names or name, title, text and callback target.
Passwords and icons are read past, not checked."""
import socket
import socketserver
import sys


class GntpHandler(socketserver.StreamRequestHandler):
    def block(self):
        """Reads header lines up to a blank line; returns them as a dict."""
        headers = {}
        while True:
            line = self.rfile.readline()
            if not line or not line.strip():
                return headers
            name, _, value = line.decode('utf-8', 'replace').partition(':')
            headers[name.strip()] = value.strip()

    def handle(self):
        first = self.rfile.readline().decode('utf-8', 'replace').split()
        if len(first) < 2 or not first[0].startswith('GNTP/'):
            return
        kind = first[1]
        headers = self.block()
        blocks = [self.block() for _ in range(int(headers.get('Notifications-Count', 0)))]
        # each icon sent as x-growl-resource://<id> follows as Identifier, Length, then the bytes
        resources = sum(value.startswith('x-growl-resource://') for h in [headers] + blocks for value in h.values())
        for _ in range(resources):
            section = self.block()
            self.rfile.read(int(section.get('Length', 0)))
            self.rfile.readline()
            self.rfile.readline()
        names = [b.get('Notification-Name', '') for b in blocks] or [headers.get('Notification-Name', '')]
        print('%s application=%r notifications=%r title=%r text=%r callback=%r' % (
            kind, headers.get('Application-Name'), ', '.join(names), headers.get('Notification-Title'),
            headers.get('Notification-Text'), headers.get('Notification-Callback-Target')), flush=True)
        self.wfile.write(b'GNTP/1.0 -OK NONE\r\nResponse-Action: ' + kind.encode() + b'\r\n\r\n')
        self.request.shutdown(socket.SHUT_WR)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == '__main__':
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 23053
    print('Growl stand-in listening on 127.0.0.1:%d' % port, flush=True)
    Server(('127.0.0.1', port), GntpHandler).serve_forever()
