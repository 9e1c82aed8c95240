#!/usr/bin/env bash
# Builds the solution and runs its tests under Mono on an Xvfb display: installs Mono and Xvfb
# when missing, starts the sample domain controller (stubs/dc) when it isn't running, and stops
# it again afterwards.
set -euo pipefail
cd "$(dirname "$0")/.."
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb >/dev/null
fi
started=$(bash stubs/dc/dc.sh start)
if [ -n "$started" ]; then trap 'bash stubs/dc/dc.sh stop' EXIT; fi
xvfb-run -a -s "-screen 0 1280x1024x24" dotnet test ADExport.slnx "$@"
