#!/usr/bin/env bash
# Starts the built program under Mono here: the emulated registry at stubs/registry, the host glue
# preloaded, and under Xvfb when there is no display. Build the solution first.
set -eu
root=$(cd "$(dirname "$0")/../.." && pwd)
bash "$root/stubs/host/build-glue.sh"
export MONO_REGISTRY_PATH=${MONO_REGISTRY_PATH:-$root/stubs/registry}
export LD_PRELOAD=$root/stubs/host/libhostglue.so
export MONO_IOMAP=all
if [ -n "${DISPLAY:-}" ]; then
    exec mono "$root/SoldaTo/bin/Debug/net48/SoldaTo.exe"
fi
exec xvfb-run -a -s "-screen 0 1024x768x24" mono "$root/SoldaTo/bin/Debug/net48/SoldaTo.exe"
