#!/bin/bash
# Builds the module and serves copies of site/ in its real host (./start.sh on port 8090), each
# with its web.config edited by sed, then checks the answers with curl.
cd "$(dirname "$0")/.."
T=$(mktemp -d) PASSED=0 FAILED=0 PID=
stop() { [ -z "$PID" ] || { kill $PID; wait $PID; sleep 1; }; }
trap stop EXIT
# serve NAME SED: serves $T/NAME, a site whose web.config is site/web.config edited by SED
serve() {
	stop; S=$T/$1; mkdir -p "$S"; sed "$2" site/web.config > "$S/web.config"
	SITE=$S RUN=$S/run PORT=8090 ./start.sh > "$S/log" 2>&1 & PID=$!
	for i in $(seq 60); do
		case $(curl -so /dev/null -w '%{http_code}' 127.0.0.1:8090) in 000|502) sleep 1;; *) return;; esac
	done
}
# get PATH: the status and Location header of a request for PATH; its body is left in $S/body
get() { curl -s -o "$S/body" -w '%{http_code} %header{location}' "http://127.0.0.1:8090$1"; }
check() {
	if eval "$2"; then PASSED=$((PASSED + 1)); else FAILED=$((FAILED + 1)); echo "FAILED: $1"; fi
}

serve shipped ''
check "configured urls redirect, ignoring case" '[ "$(get /old.aspx)" = "302 /new.aspx" ] && [ "$(get /Moved.ASPX)" = "302 http://www.example.com/moved.html" ]'
check "other paths are not redirected" '[ "$(get /other.aspx)" = "404 " ]'

serve disabled 's/enabled="true"/enabled="false"/'
check "disabled module does not redirect" '[ "$(get /old.aspx)" = "404 " ]'

serve trace 's/trace="false"/trace="true"/'
check "trace writes each redirect" '[ "$(get /old.aspx)" = "302 /new.aspx" ] && grep -q " /old.aspx -> /new.aspx" "$S/UrlRedirectTrace.txt"'

serve missing '/<configSections>/,/<\/configSections>/d; /<renlaRio>/,/<\/renlaRio>/d'
check "missing section fails each request and is logged" '[ "$(get /old.aspx)" = "500 " ] && grep -q "Can not locate renlaRio/urlRedirect web.config configuration section" "$S/body" && grep -rq "Can not locate renlaRio/urlRedirect" "$S/run/eventlog"'

serve duplicate 's#inUrl="/moved.aspx"#inUrl="/old.aspx"#'
check "duplicate inUrl fails the section" '[ "$(get /old.aspx)" = "500 " ] && grep -q "Duplicate element in collection" "$S/body"'

echo "$PASSED passed, $FAILED failed"
[ $FAILED = 0 ]
