#!/bin/bash
# Starts galroTia under Mono: builds it when needed, then runs galroTia.exe from the build output.
# Without a $DISPLAY it starts its own Xvfb display with matchbox-window-manager.
set -e
cd "$(dirname "$0")"
if [ ! -f bin/Debug/galroTia.exe ] || [ -n "$(find . -path ./bin -prune -o -path ./obj -prune -o -path ./tests -prune -o -newer bin/Debug/galroTia.exe \( -name '*.cs' -o -name '*.csproj' -o -path './install/*' \) -print -quit)" ]; then
	dotnet build galroTia.csproj -nologo -v q
fi
if [ -z "$DISPLAY" ]; then
	export DISPLAY=:${GALROTIA_DISPLAY:-77}
	Xvfb "$DISPLAY" -screen 0 1280x1024x24 -nolisten tcp >/dev/null 2>&1 &
	XVFB=$!
	trap 'kill $WM $XVFB 2>/dev/null' EXIT
	sleep 1
	matchbox-window-manager -use_titlebar no >/dev/null 2>&1 &
	WM=$!
	echo "galroTia runs on display $DISPLAY"
fi
cd bin/Debug
MONO_IOMAP=all MONO_MWF_SCALING=disable mono galroTia.exe "$@"
