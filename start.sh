#!/usr/bin/env bash
# Builds ADExport and starts it from its output folder under Mono: installs Mono and Xvfb when
# missing, starts the sample domain controller (stubs/dc) when it isn't running, and, on a
# machine with no desktop, gives the window an Xvfb display (:99, for xwd or a VNC viewer).
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v Xvfb >/dev/null; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb >/dev/null
fi
bash stubs/dc/dc.sh start >/dev/null
dotnet build ADExport/ADExport.csproj -nologo -v quiet
if [ -z "${DISPLAY:-}" ]; then
    export DISPLAY=:99
    pgrep -f "Xvfb :99" >/dev/null || { Xvfb :99 -screen 0 1280x1024x24 >/dev/null 2>&1 & sleep 1; }
fi
cd ADExport/bin/Debug/net48
MONO_IOMAP=all exec mono ADExport.exe
