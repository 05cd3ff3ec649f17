#!/usr/bin/env bash
# Runs the tests against the stand-ins of stubs/
set -e
cd "$(dirname "$0")"
. stubs/start.sh
dotnet build example -v q -nologo
dotnet test tests/Clients.Dejavoo.Tests
