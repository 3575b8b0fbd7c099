#!/usr/bin/env bash
# Sets up a Debian machine to build and test QuickSMS.BusinessAccess (run as root).
set -euo pipefail
cd "$(dirname "$0")"

export DEBIAN_FRONTEND=noninteractive
apt-get update -qq
apt-get install -y -qq mono-complete >/dev/null
