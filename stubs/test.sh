#!/usr/bin/env bash
# The tests (CI runs this): builds the solution (before stubs/env.sh, so that NuGet does not go through the proxy),
# sets the network (stubs/env.sh), then runs every test project of the solution; the app's tests start the backend
# replacement themselves.
set -euo pipefail
cd "$(dirname "$0")/.."

dotnet build Syrovia.slnx -nologo

. stubs/env.sh

dotnet test Syrovia.slnx --no-build -nologo
