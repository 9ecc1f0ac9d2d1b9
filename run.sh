#!/usr/bin/env bash
# Starts the console program in the terminal. Its database is yahoo.db in the current directory,
# made from src/YahooNews/yahoo.sql when it is absent.
set -e
here=$(cd "$(dirname "$0")" && pwd)
[ -f yahoo.db ] || python3 -c 'import sqlite3, sys; sqlite3.connect("yahoo.db").executescript(open(sys.argv[1]).read())' "$here/src/YahooNews/yahoo.sql"
exec dotnet run --project "$here/src/YahooNews/YahooNews.csproj"
