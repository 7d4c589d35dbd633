#!/bin/sh
# Stand-in for the download server: builds the setup package (a zip holding the stand-in
# setup.exe) into stubs/www, then serves that folder on localhost:8765 (the url setting).
set -e
here=$(cd "$(dirname "$0")" && pwd)
dotnet build "$here/SetupStandIn" -c Release -o "$here/SetupStandIn/out" >/dev/null
python3 -c 'import sys, zipfile; zipfile.ZipFile(sys.argv[2], "w", zipfile.ZIP_DEFLATED).write(sys.argv[1], "setup.exe")' "$here/SetupStandIn/out/setup.exe" "$here/www/setup.zip"
exec python3 -m http.server "${PORT:-8765}" --bind 127.0.0.1 --directory "$here/www"
