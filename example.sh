#!/usr/bin/env bash
# Runs the example against the stand-ins of stubs/: ./example.sh AMOUNT
set -e
cd "$(dirname "$0")"
. stubs/start.sh
dotnet build example -v q -nologo
mono example/bin/Debug/net48/Clients.Dejavoo.Example.exe "$DEJAVOO_SERVER" "$DEJAVOO_TPN" "$DEJAVOO_AUTHKEY" "$1" "$DEJAVOO_BUCKET" S3RVER S3RVER
