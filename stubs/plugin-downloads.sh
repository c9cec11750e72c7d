#!/bin/bash
# Stand-in for the plugin download server www.plugin-downloads.example: points that name at
# 127.0.0.1 in /etc/hosts where the line is missing, then serves plugin-downloads/ on port 80
# (as root). With --hosts-only it only makes sure of the hosts line.
grep -q " www.plugin-downloads.example$" /etc/hosts || echo "127.0.0.1 www.plugin-downloads.example" >> /etc/hosts
[ "$1" = "--hosts-only" ] && exit 0
cd "$(dirname "$0")/plugin-downloads"
exec python3 -m http.server 80 --bind 127.0.0.1
