#!/usr/bin/env bash
# Installs what the reports need from Debian's packages where it is missing (Mono, GDI+, SQLite,
# CUPS and its PDF printer), starts CUPS and makes the PDF printer the default one. Run as root.
set -euo pipefail
packages="mono-devel libmono-system-windows-forms4.0-cil libgdiplus sqlite3 cups printer-driver-cups-pdf"
missing=$(for p in $packages; do dpkg -s "$p" >/dev/null 2>&1 || echo "$p"; done)
if [ -n "$missing" ]; then
	apt-get update -q
	DEBIAN_FRONTEND=noninteractive apt-get install -y -q $missing
fi
# A cupsd that was killed may linger as a zombie, so the scheduler's answer tells whether one runs.
lpstat -r | grep -q "scheduler is running" || cupsd
timeout 60 sh -c 'until lpstat -r | grep -q "scheduler is running"; do sleep 1; done'
# The PDF printer's queue takes PostScript as Mono writes it, landscape pages already turned: its
# usual filter, pstops, would turn them once more.
ppd=$(mktemp)
sed '/^\*PCFileName/a *cupsFilter: "application/vnd.cups-postscript 0 -"\n*cupsFilter: "application/postscript 0 -"' \
	/usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd > "$ppd"
lpadmin -p PDF -E -v cups-pdf:/ -P "$ppd"
rm "$ppd"
lpadmin -d PDF
