#!/bin/bash
# Stand-in for the plugin download server www.plugin-downloads.example: points that name at
# 127.0.0.1 in /etc/hosts where the line is missing, makes a certificate for that name where there
# is none and has the machine (and Mono, through its ca-certificates hook) trust it, then serves
# plugin-downloads/ over HTTPS on port 443 (as root). With --setup-only it only makes sure of the
# hosts line and the certificate.
grep -q " www.plugin-downloads.example$" /etc/hosts || echo "127.0.0.1 www.plugin-downloads.example" >> /etc/hosts
crt=/usr/local/share/ca-certificates/plugin-downloads.crt
key=/etc/ssl/private/plugin-downloads.key
if [ ! -f $crt ]; then
    openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=www.plugin-downloads.example" \
        -addext "subjectAltName=DNS:www.plugin-downloads.example" -keyout $key -out $crt 2>/dev/null
    update-ca-certificates >/dev/null
fi
[ "$1" = "--setup-only" ] && exit 0
cd "$(dirname "$0")/plugin-downloads"
exec python3 -c 'import http.server, ssl, sys
httpd = http.server.ThreadingHTTPServer(("127.0.0.1", 443), http.server.SimpleHTTPRequestHandler)
tls = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
tls.load_cert_chain(sys.argv[1], sys.argv[2])
httpd.socket = tls.wrap_socket(httpd.socket, server_side=True)
httpd.serve_forever()' $crt $key
