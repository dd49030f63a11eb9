#!/usr/bin/env python3
# Stand-in for the USB hand controller, which is not here: a pseudo-terminal, not a HID device.
# controller.py PATH [STATUS] links the pseudo-terminal's device end at PATH, reads each 65-byte
# output report and answers it with a 64-byte input report: header 1, the command byte, STATUS
# (0 when none). Status 255 is a reply that sendthread never takes: a controller that does not answer.
import os, sys, tty

path = sys.argv[1]
status = int(sys.argv[2]) if len(sys.argv) > 2 else 0
master, device = os.openpty()
tty.setraw(device)
if os.path.lexists(path):
    os.remove(path)
os.symlink(os.ttyname(device), path)
reports = b""
while True:
    reports += os.read(master, 65)
    while len(reports) >= 65:
        os.write(master, bytes([1, reports[1], status]).ljust(64, b"\0"))
        reports = reports[65:]
