# Sourced by test.sh and example.sh: installs what is missing, starts the stand-ins of stubs/ on 127.0.0.1,
# exports their addresses and stops them when the calling script exits.
command -v mono >/dev/null || { apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mono-devel; }
(cd stubs && npm ci --no-audit --no-fund)

export DEJAVOO_SERVER=http://127.0.0.1:18080/ DEJAVOO_TPN=TPN100 DEJAVOO_AUTHKEY=KEY100 DEJAVOO_BUCKET=payments
export AWS_ENDPOINT_URL_S3=http://127.0.0.1:18090 AWS_REQUEST_CHECKSUM_CALCULATION=when_required

node stubs/spin.js 18080 "$DEJAVOO_TPN" "$DEJAVOO_AUTHKEY" & pids=$!
node --openssl-legacy-provider stubs/s3.js 18090 "$(mktemp -d)" "$DEJAVOO_BUCKET" & pids="$pids $!"
trap 'kill $pids' EXIT

for port in 18080 18090; do
  for i in $(seq 50); do (: </dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
done
