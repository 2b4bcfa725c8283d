#!/usr/bin/env bash
# Starts BelvoRia as a user does, on the X display in $DISPLAY, with the stand-ins of stubs/
# beside it: the recorder stand-in on one end of a socat pty pair (the program's serial port is the
# other end) and on 127.0.0.1:$DSR_TCP_PORT for LAN recorders, the GSM modem stand-in on a second
# pty pair, an SMTP server on 127.0.0.1:25 and, when CUPS is installed, its PDF printer.
# Arguments go to the program (a .dsrf file to open). The stand-ins stop when the program ends.
set -e
cd "$(dirname "$0")"
OUT=$PWD/BelvoRia/bin/Debug/net48
[ -f "$OUT/BelvoRia.exe" ] || dotnet build BelvoRia.slnx
RUN=${BELVORIA_RUN:-/tmp/belvoria}
DSR_TCP_PORT=${DSR_TCP_PORT:-4001}
mkdir -p "$RUN"
trap 'kill $(jobs -p) 2>/dev/null || true' EXIT

socat pty,raw,echo=0,link="$RUN/recorder" pty,raw,echo=0,link="$RUN/ttyDSR" &
while [ ! -e "$RUN/recorder" ]; do sleep 0.1; done
mono stubs/DsrRecorder/bin/Debug/net48/DsrRecorder.exe --tty "$RUN/recorder" --tcp "$DSR_TCP_PORT" \
    --recorder DSR0001:TH --recorder DSR0002:TH-HIGH &
# The GSM modem stand-in of the SMS alarm on another pty pair (the program's SMS port is $RUN/ttySMS);
# the messages and calls it gets go to $RUN/sms.log, one line each.
socat pty,raw,echo=0,link="$RUN/modem" pty,raw,echo=0,link="$RUN/ttySMS" &
while [ ! -e "$RUN/modem" ]; do sleep 0.1; done
mono stubs/GsmModem/bin/Debug/net48/GsmModem.exe --tty "$RUN/modem" --log "$RUN/sms.log" &
# The SMTP server of the mail alarm (the mail's port 25, so root here); the mails it gets go to
# $RUN/mail.log. Debian's python3 has the python3-aiosmtpd package.
/usr/bin/python3 -u -m aiosmtpd -n -l 127.0.0.1:25 > "$RUN/mail.log" 2>&1 &

# A printer for the print jobs (Mono's print preview needs one): CUPS with its PDF queue (root).
if command -v cupsd >/dev/null && ! lpstat -p PDF >/dev/null 2>&1; then
    pgrep -x cupsd >/dev/null || cupsd || true
    for i in $(seq 50); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.1; done
    lpadmin -p PDF -v cups-pdf:/ -E -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null && lpoptions -d PDF >/dev/null || true
fi

# A first start gets settings whose serial port is the recorder stand-in's pty.
CFG="$OUT/DSRTree/Config"
if [ ! -f "$CFG/BaseTermSettings.xml" ]; then
    mkdir -p "$CFG"
    echo "<CommBaseTermSettings><port>$RUN/ttyDSR</port></CommBaseTermSettings>" > "$CFG/BaseTermSettings.xml"
fi
# ... and SMS settings whose port is the modem stand-in's pty.
if [ ! -f "$CFG/SmsTermSettings.xml" ]; then
    mkdir -p "$CFG"
    echo "<SmsTermSettings><port>$RUN/ttySMS</port></SmsTermSettings>" > "$CFG/SmsTermSettings.xml"
fi
# ... and mail settings that name the SMTP server above.
if [ ! -f "$CFG/MailFmtSettings.xml" ]; then
    mkdir -p "$CFG"
    echo "<MailFmtSettings><strsmtpSrv>127.0.0.1</strsmtpSrv></MailFmtSettings>" > "$CFG/MailFmtSettings.xml"
fi

MONO_IOMAP=all mono "$OUT/BelvoRia.exe" "$@" || true
# Log On Again, deleting a user and the language prompt restart the program (Application.Restart):
# the stand-ins stay until the restarted program ends too.
while pgrep -f "$OUT/BelvoRia.exe" >/dev/null; do sleep 1; done
