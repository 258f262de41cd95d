#!/usr/bin/env bash
# Builds the host glue (hostglue.c) that the program and the tests preload on this Linux machine.
set -eu
cd "$(dirname "$0")"
gcc -shared -fPIC -Wall -o libhostglue.so hostglue.c -ldl
