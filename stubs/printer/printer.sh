#!/bin/sh
# printer.sh - printer stand-in for tests: a CUPS queue "PDF" (Debian's cups-pdf) that writes
# every printed job as a PDF file instead of paper.
#
# Starts cupsd if it is not running (no systemd needed), adds the queue, makes it the default
# printer. Idempotent: running it again changes nothing. Run as root.
#
# Output directory: ${HOME}/PDF of the user who submits the job, home taken from the passwd
# entry, not from $HOME (for root: /root/PDF). One file per job, "<title>-job_<n>.pdf" (Mono
# jobs are titled "Untitled..."). The file appears about 0.1 s after Print() returns, first
# empty, then complete; wait until its size stops changing.
set -e

QUEUE=PDF
CONF=/etc/cups/cups-pdf.conf

# Output directory: ${HOME}/PDF for the user running the job (this is also Debian's default).
if [ -f "$CONF" ] && ! grep -q '^Out \${HOME}/PDF$' "$CONF"; then
    if grep -q '^Out ' "$CONF"; then
        sed -i 's|^Out .*|Out ${HOME}/PDF|' "$CONF"
    else
        echo 'Out ${HOME}/PDF' >> "$CONF"
    fi
fi

# Start cupsd if needed and wait until the scheduler answers.
if ! lpstat -r 2>/dev/null | grep -q 'is running'; then
    cupsd
    i=0
    until lpstat -r 2>/dev/null | grep -q 'is running'; do
        i=$((i + 1))
        if [ "$i" -ge 50 ]; then
            echo "printer.sh: cupsd did not start" >&2
            exit 1
        fi
        sleep 0.2
    done
fi

# Add the cups-pdf queue once, then make it the default.
if ! lpstat -p "$QUEUE" >/dev/null 2>&1; then
    PPD=$(lpinfo -m 2>/dev/null | awk '/cups-pdf\/CUPS-PDF_opt/ { print $1; exit }')
    if [ -z "$PPD" ]; then
        echo "printer.sh: no cups-pdf model found (is printer-driver-cups-pdf installed?)" >&2
        exit 1
    fi
    # lpadmin warns that printer drivers are deprecated; show its output only on failure.
    if ! OUT=$(lpadmin -p "$QUEUE" -E -v cups-pdf:/ -m "$PPD" 2>&1); then
        echo "$OUT" >&2
        exit 1
    fi
fi
lpadmin -d "$QUEUE"
lpoptions -d "$QUEUE" >/dev/null

echo "printer.sh: default printer $QUEUE, output in \${HOME}/PDF"
