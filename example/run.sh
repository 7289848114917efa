#!/usr/bin/env bash
# Starts the ads service stand-in (stubs/AdsService), then the example app on
# http://127.0.0.1:5080; stops the stand-in when the example stops.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build stubs/AdsService
dotnet build example
(cd stubs/AdsService && exec dotnet bin/Debug/net10.0/AdsService.dll) &
stub=$!
trap 'kill "$stub" 2>/dev/null || true' EXIT
dotnet run --no-build --project example -- --urls http://127.0.0.1:5080
