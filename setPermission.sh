#!/bin/sh
# Run by the launcher (LauncherManager.LinuxPermissionSet) at start-up and after each unzip: makes
# the programs it unzipped into the data folder beside this script runnable.
cd "$(dirname "$0")" || exit 1
for dir in */Project/Simulator */ScenarioRunner */MgeoViewer */LauncherUpdater; do
  [ -d "$dir" ] && chmod -R u+x "$dir"
done
exit 0
