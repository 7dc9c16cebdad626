#!/bin/sh
# Builds the launcher, then runs it once a case as an installed copy in a scratch folder.
pass=0 fail=0 root=$(mktemp -d)
trap 'rm -rf "$root"' EXIT
cd "$(dirname "$0")/.." && dotnet build src -o "$root/build" -v q -nologo >/dev/null || exit 1
# A scratch folder: the launcher in app/ (apphost renamed as on Windows), a copy of stubs/ beside it.
setup() { d=$(mktemp -d -p "$root"); cp -r "$root/build" "$d/app"; mv "$d/app/TorraToLauncher" "$d/app/TorraToLauncher.exe"; cp -r stubs "$d/stubs"; }
# Runs the launcher with $1 first on PATH, then gives what it started a second to record its start.
launch() { PATH="$1:$PATH" "$d/app/TorraToLauncher.exe"; rc=$?; sleep 1; }
ok() { n=$1; shift; if "$@"; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL: $n"; fi; }

setup; cp stubs/TorraToEdu.exe "$d/app"; launch "$d/stubs"
ok "job 1: start through the scheduled task" test $rc = 0 -a -f "$d/stubs/TorraToEdu.log" -a ! -f "$d/app/TorraToEdu.log"

setup; cp stubs/TorraToEdu.exe "$d/app"; launch "$d/none"
ok "job 2: direct start with no schtasks" test $rc = 0 -a -f "$d/app/TorraToEdu.log"

setup; cp stubs/TorraToEdu.exe "$d/app"; rm -r "$d/stubs/tasks"; launch "$d/stubs"
ok "job 2: direct start when schtasks has no task" test $rc = 0 -a -f "$d/app/TorraToEdu.log"

setup; cp stubs/TorraToEdu.exe "$d/app/unins000.exe"; cp stubs/TorraToEdu.exe "$d/app/Helper.exe"; launch "$d/none"
ok "no main program: exit 1, uninstaller, helper and launcher skipped" test $rc = 1 -a ! -f "$d/app/TorraToEdu.log"

echo "$pass passed, $fail failed"
[ $fail = 0 ]
