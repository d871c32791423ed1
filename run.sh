#!/usr/bin/env bash
# Builds the service and runs it with its stand-ins: the member and coupon server stub (stubs/)
# on 127.0.0.1:5080, fastcgi-mono-server4 for IIS on 127.0.0.1:9000 and nginx on 127.0.0.1:8080.
#   ./run.sh        serves until Ctrl-C, then stops all three
#   ./run.sh test   runs the tests against them, then stops all three
set -euo pipefail
cd "$(dirname "$0")"
dotnet build src
dotnet build stubs
mkdir -p .run/tmp
trap 'kill $(jobs -p) $(cat .run/stub.pid) 2>/dev/null; wait' EXIT
dotnet stubs/bin/Debug/net10.0/MemberServerStub.dll > .run/stub.log 2>&1 &
echo $! > .run/stub.pid
fastcgi-mono-server4 /applications=/:"$PWD/src/" /socket=tcp:127.0.0.1:9000 > .run/fastcgi.log 2>&1 &
nginx -p "$PWD/" -e .run/nginx-error.log -c host/nginx.conf &
for i in $(seq 120); do
    curl -sf -o /dev/null -X POST http://127.0.0.1:8080/cyapi/pos/umpvip/query && break
    sleep 1
done
echo "serving on http://127.0.0.1:8080"
if [ "${1:-}" = test ]; then
    dotnet test tests
else
    wait
fi
