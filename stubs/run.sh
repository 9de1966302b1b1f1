#!/usr/bin/env bash
# Starts Syrovia on the text screen: builds the host and the backend replacement (before stubs/env.sh, so that NuGet
# does not go through the proxy), sets the network (stubs/env.sh), starts the backend replacement in the background,
# runs the host (stubs/Host) in the foreground and stops the backend when the host exits.
# Use:  SYROVIA_LOCATION=12.9352,77.6245 stubs/run.sh        (commands on stdin; "help" lists them)
# Settings: SYROVIA_LOCATION (<lat>,<lon>: the phone's last known location), SYROVIA_DEVICE_ID, SYROVIA_BACKEND_PORT.
set -euo pipefail
cd "$(dirname "$0")/.."

for project in stubs/Host/Host.csproj stubs/Backend/Backend.csproj; do
    if ! out=$(dotnet build "$project" -v quiet -nologo 2>&1); then
        echo "$out" >&2
        exit 1
    fi
done

. stubs/env.sh

# A backend replacement already running on the port keeps its state across starts of the app: use it.
if (exec 3<>"/dev/tcp/127.0.0.1/$SYROVIA_BACKEND_PORT") 2>/dev/null; then
    exec dotnet stubs/Host/bin/Debug/net10.0/Syrovia.Host.dll
fi

dotnet stubs/Backend/bin/Debug/net10.0/Syrovia.Backend.dll >/dev/null &
backend=$!
trap 'kill "$backend" 2>/dev/null; wait "$backend" 2>/dev/null || true' EXIT

for _ in $(seq 300); do
    if ! kill -0 "$backend" 2>/dev/null; then
        echo "stubs/run.sh: the backend replacement did not start (is port $SYROVIA_BACKEND_PORT taken?)" >&2
        exit 1
    fi
    if (exec 3<>"/dev/tcp/127.0.0.1/$SYROVIA_BACKEND_PORT") 2>/dev/null; then
        break
    fi
    sleep 0.1
done

dotnet stubs/Host/bin/Debug/net10.0/Syrovia.Host.dll
