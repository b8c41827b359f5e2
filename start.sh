#!/bin/bash
# Builds the module into site/bin and serves site/ on http://127.0.0.1:8080 until stopped, through
# Mono's ASP.NET FastCGI server (standing in for IIS) with nginx in front. The module's event log
# entries are files under run/eventlog/. SITE, PORT and RUN change the folder, port and run folder.
cd "$(dirname "$0")"
SITE=$(realpath "${SITE:-site}") PORT=${PORT:-8080} RUN=$(realpath -m "${RUN:-run}") FCGI=$((PORT + 1))
dotnet build src -o "$SITE/bin" -nologo -v q || exit 1
mkdir -p "$RUN/eventlog"
sed "s#SITE#$SITE#; s#PORT#$PORT#; s#FCGI#$FCGI#" nginx.conf > "$RUN/nginx.conf"
trap 'kill $(jobs -p) 2> /dev/null' EXIT
MONO_EVENTLOG_TYPE=local:$RUN/eventlog fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI &
nginx -p "$RUN" -c nginx.conf &
wait
