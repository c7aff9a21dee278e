#!/bin/sh
# Run by the launcher (LauncherManager.VersionConfirm) before it quits for an update: runs the
# updater it unzipped into the data folder beside this script.
cd "$(dirname "$0")" || exit 1
for updater in */LauncherUpdater/LauncherUpdater.sh; do
  [ -f "$updater" ] && exec /bin/sh "$updater"
done
exit 1
