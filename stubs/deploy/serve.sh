#!/bin/sh
# Stand-in for the deploy server of the update engine: serves stubs/deploy/release over HTTP on
# 127.0.0.1 (default port 8097). It holds TSConnector.version, the version on offer, and
# TSConnector.zip, the package; change them to offer another version.
exec python3 -m http.server "${1:-8097}" --bind 127.0.0.1 --directory "$(dirname "$0")/release"
