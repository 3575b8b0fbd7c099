#!/usr/bin/env bash
# Sets up a Debian machine to build and test QuickSMS.BusinessAccess (run as root).
set -euo pipefail
cd "$(dirname "$0")"

export DEBIAN_FRONTEND=noninteractive
apt-get update -qq
apt-get install -y -qq mono-complete postgresql python3-aiosmtpd >/dev/null

# PostgreSQL holds the data: role and database quicksms on 127.0.0.1, as the test config names them.
service postgresql start >/dev/null
su postgres -c "psql -qtAc \"SELECT 1 FROM pg_roles WHERE rolname = 'quicksms'\"" | grep -q 1 ||
    su postgres -c "psql -qc \"CREATE ROLE quicksms LOGIN PASSWORD 'quicksms'\""
su postgres -c "psql -qtAc \"SELECT 1 FROM pg_database WHERE datname = 'quicksms'\"" | grep -q 1 ||
    su postgres -c "psql -qc 'CREATE DATABASE quicksms OWNER quicksms'"
PGPASSWORD=quicksms PGOPTIONS=--client-min-messages=warning psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U quicksms -d quicksms -f db/quicksms.sql

# The SQL Server stand-in (stubs/SqlServerStandIn) as an ADO.NET provider. Under Mono a provider named only in
# a program's own config is not seen inside test AppDomains, so it goes into Mono's machine.config.
config=/etc/mono/4.5/machine.config
grep -q 'invariant="QuickSMS.SqlServerStandIn"' "$config" ||
    sed -i 's|<DbProviderFactories>|&\n\t    <add name="SQL Server stand-in" invariant="QuickSMS.SqlServerStandIn" description="SQL Server stand-in over PostgreSQL" type="QuickSMS.SqlServerStandIn.StandInFactory, QuickSMS.SqlServerStandIn"/>|' "$config"
