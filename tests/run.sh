#!/bin/bash
# Builds galroTia and its tests, then runs them with xunit's console runner from the test output
# folder (beside the program's files) under Mono, on an Xvfb display with matchbox-window-manager.
set -e
cd "$(dirname "$0")"
dotnet build Tests.csproj -nologo -v q
export DISPLAY=:${GALROTIA_TEST_DISPLAY:-78}
Xvfb "$DISPLAY" -screen 0 1280x1024x24 -nolisten tcp >/dev/null 2>&1 &
XVFB=$!
trap 'kill $WM $XVFB 2>/dev/null' EXIT
sleep 1
matchbox-window-manager -use_titlebar no >/dev/null 2>&1 &
WM=$!
sleep 1
cd bin/Debug
set +e
MONO_IOMAP=all MONO_MWF_SCALING=disable timeout 1800 mono xunit.console.exe Tests.dll -noshadow -parallel none -xml results.xml "$@"
rc=$?
set -e
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse('results.xml').getroot().find('assembly')
print(f"{int(a.get('passed'))} passed, {int(a.get('failed')) + int(a.get('errors', 0))} failed, {int(a.get('skipped'))} skipped")
PY
exit $rc
