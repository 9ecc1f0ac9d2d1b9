#!/usr/bin/env bash
# Starts the console program in the terminal against the news-site stand-in (stubs/newssite) with
# its sample data, on a free local port; the stand-in stops when the program ends. The database is
# yahoo.db in the current directory, made from src/YahooNews/yahoo.sql when it is absent.
set -e
here=$(cd "$(dirname "$0")" && pwd)
[ -f yahoo.db ] || python3 -c 'import sqlite3, sys; sqlite3.connect("yahoo.db").executescript(open(sys.argv[1]).read())' "$here/src/YahooNews/yahoo.sql"
dotnet build -v q "$here/src/YahooNews/YahooNews.csproj" >/dev/null
port=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
python3 "$here/stubs/newssite/newssite.py" "$port" "$here/stubs/newssite/sample.json" &
site=$!
trap 'kill $site' EXIT
export NEWS_SITE_URL="http://127.0.0.1:$port" CHROMEDRIVER_DIR=/usr/bin
dotnet run --no-build --project "$here/src/YahooNews/YahooNews.csproj"
