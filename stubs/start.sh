#!/bin/bash
# Starts the stand-ins that the kiosk and its tests need, after dotnet build: the database
# (start-db.sh), the health service (HealthService) at HealthServiceUrl with its output in
# stubs/.data/health-service.log, and the scale (scale/start.sh) with COM6 in the directory given,
# relative to the checkout.
set -e
cd "$(dirname "$0")/.."
bash stubs/start-db.sh
bash stubs/scale/start.sh "$1"
log=stubs/.data/health-service.log
pkill -f HealthService.exe || true
rm -f $log
nohup mono stubs/HealthService/bin/Debug/net48/HealthService.exe http://localhost:8090/ > $log 2>&1 &
for i in $(seq 20); do grep -q listening $log 2>/dev/null && exit 0; sleep 0.5; done
exit 1
