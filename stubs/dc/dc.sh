#!/usr/bin/env bash
# Stand-in for the domain the program reads: a real Active Directory domain controller from
# Debian's samba package, provisioned as a throwaway domain (EXAMPLE.TEST) on this machine and
# seeded with sample entries. Anonymous reads stand in for the logged-on domain user.
#   dc.sh start   provision (first time), start samba on 127.0.0.1:389 unless it answers already;
#                 prints the pid it started, or nothing when one was running
#   dc.sh stop    stop the samba that 'start' started
set -euo pipefail
DIR=${ADEXPORT_DC_DIR:-/tmp/adexport-dc}
BASE="DC=example,DC=test"

answers() { ldbsearch -H ldap://127.0.0.1 -s base -b "" defaultNamingContext 2>/dev/null | grep -q defaultNamingContext; }

provision() {
    rm -rf "$DIR" && mkdir -p "$DIR"
    samba-tool domain provision --targetdir="$DIR" --realm=EXAMPLE.TEST --domain=EXAMPLE \
        --server-role=dc --dns-backend=NONE --adminpass='Adm1n-Pass!' \
        --option="interfaces=lo" --option="bind interfaces only=yes" \
        --option="server services=ldap" >"$DIR/provision.log" 2>&1
    local sam="$DIR/private/sam.ldb"
    samba-tool forest directory_service dsheuristics 0000002 -H "$sam" >/dev/null
    samba-tool dsacl set --objectdn="$BASE" --sddl="(A;CI;RPLCLORC;;;AN)" -H "$sam" >/dev/null
    ldbadd -H "$sam" "$(dirname "$0")/seed.ldif" >/dev/null
}

case "${1:-start}" in
start)
    if answers; then exit 0; fi
    if ! command -v samba >/dev/null || ! command -v ldbadd >/dev/null; then
        apt-get update -qq >/dev/null && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq samba ldb-tools >/dev/null
    fi
    [ -f "$DIR/private/sam.ldb" ] || provision
    samba -s "$DIR/etc/smb.conf" --foreground --no-process-group </dev/null >"$DIR/samba.log" 2>&1 &
    echo $! >"$DIR/samba.pid"
    for _ in $(seq 1 120); do
        if answers; then echo "$(cat "$DIR/samba.pid")"; exit 0; fi
        sleep 0.5
    done
    echo "samba did not answer on 127.0.0.1:389; see $DIR/samba.log" >&2
    exit 1
    ;;
stop)
    if [ -f "$DIR/samba.pid" ]; then
        kill "$(cat "$DIR/samba.pid")" 2>/dev/null || true
        rm -f "$DIR/samba.pid"
    fi
    ;;
esac
