#!/usr/bin/env python3
"""Stand-in for the outside web servers that the program reads (the MLB scores feed and the update
address), which this machine cannot reach: an HTTP server on 127.0.0.1 (port 8080, or the second
argument) that answers a request for any address from the file at the address's path under a
folder (the first argument), read afresh at every request, and 404 when there is none. The program
reaches it as its proxy: http_proxy=http://127.0.0.1:8080"""
import http.server
import os
import sys
import urllib.parse


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        path = urllib.parse.urlsplit(self.path).path
        name = os.path.join(folder, *[part for part in path.split('/') if part not in ('', '.', '..')])
        try:
            with open(name, 'rb') as served:
                body = served.read()
        except OSError:
            self.send_error(404)
            return
        self.send_response(200)
        self.send_header('Content-Type', 'text/plain')
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == '__main__':
    folder = sys.argv[1]
    port = int(sys.argv[2]) if len(sys.argv) > 2 else 8080
    print('Web stand-in serving %s on 127.0.0.1:%d' % (folder, port), flush=True)
    http.server.ThreadingHTTPServer(('127.0.0.1', port), Handler).serve_forever()
