#!/usr/bin/env bash
# Plugs the dongle stand-in in: socat links it to the pty PORT (default /dev/ttyACM0, which Mono's
# SerialPort lists). Ctrl-C or kill unplugs it. Build the solution first.
set -eu
root=$(cd "$(dirname "$0")/../.." && pwd)
port=${1:-/dev/ttyACM0}
export MONO_REGISTRY_PATH=${MONO_REGISTRY_PATH:-$root/stubs/registry}
exec socat pty,raw,echo=0,link="$port" EXEC:"mono $root/stubs/DongleStandIn/bin/Debug/net48/DongleStandIn.exe $port"
