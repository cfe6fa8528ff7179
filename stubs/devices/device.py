#!/usr/bin/env python3
"""
A stand-in for a local timing reader, used here to run and test the connector's device clients
without the hardware: started as a firmware reader (TsFirmware v1 API, default 127.0.0.2:80) or a
TsRex reader (TsRex v1 API, default 127.0.0.3:81). It serves the HTTP JSON paths the connector's
v1 clients call:

  firmware: GET  /api/v1/TsConnectorAccess?systemUser&tsConnectorVersion&ntpPort -> token, pointer, info
            GET  /api/v1/TagRead?token&skip&take         -> reads with pointers skip+1 .. skip+take
            GET  /api/v1/Status?token                    -> IsSync, status values, moment
            POST /api/v1/Rewind?token  {From, To}        -> session over the reads between From and To
            GET  /api/v1/Rewind?token&continuationToken  -> next page; token null on the last page
            POST /api/v1/TsConnectorSyncForce?token "utc time"  -> sets the clock, synced
            POST /api/v1/TsConnectorSyncRequest?token    -> sends an SNTP query to the ntpPort given
                                                            at access, on the caller's address
  tsrex:    the same in lower case without the sync paths: /api/v1/tsconnectoraccess, tagread,
            status, rewind (POST and GET); no ntpPort, and reads carry no antenna.

Reads and status values are what the tester gives it, one command a line, on standard input or
as the body of POST /stub/command on the same address and port:

  CHIP READTYPE [ANTENNA]   a read taken now (pointers 1, 2, 3...; antenna 1 if left out)
  temp NAME DEGREES         a temperature: cpu, rfid, battery (tsrex: cpu, battery)
  battery LEVEL CHARGING    the battery level and whether it charges (0 or 1)
  antenna NUMBER ON         an antenna on (1) or off (0) (firmware)
  sync ON                   the reader's own clock synced (1) or not (0), as its status tells
  syncrequest               the reader asks for the connector's time: its status tells so until
                            the next sync force arrives (firmware)

Start: python3 stubs/devices/device.py --kind firmware|tsrex [--host H] [--port P] [--name N]
"""
import argparse
import json
import socket
import struct
import sys
import threading
import time
import uuid
from datetime import datetime, timezone
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse

REWIND_PAGE = 100
NTP_EPOCH_OFFSET = 2208988800  # seconds from 1900-01-01 to 1970-01-01

KINDS = {
    "firmware": {
        "host": "127.0.0.2", "port": 80, "type": 1, "read_antenna": True,
        "paths": {"access": "/api/v1/TsConnectorAccess", "tagread": "/api/v1/TagRead",
                  "status": "/api/v1/Status", "rewind": "/api/v1/Rewind",
                  "syncforce": "/api/v1/TsConnectorSyncForce",
                  "syncrequest": "/api/v1/TsConnectorSyncRequest"},
        "keys": {"temp cpu": "tempCpu", "temp rfid": "tempRfid", "temp battery": "tempBattery",
                 "battery": "battery", "antenna": "antennas"},
    },
    "tsrex": {
        "host": "127.0.0.3", "port": 81, "type": 20, "read_antenna": False,
        "paths": {"access": "/api/v1/tsconnectoraccess", "tagread": "/api/v1/tagread",
                  "status": "/api/v1/status", "rewind": "/api/v1/rewind"},
        "keys": {"temp cpu": "_tsrex_cputemperature", "temp battery": "_tsrex_batterytemperature",
                 "battery": "_tsrex_battery"},
    },
}

# Status type codes the connector reads: numeric 0, RFID antennas 50, battery 51.
NUMERIC, ANTENNAS, BATTERY = 0, 50, 51


def utc_text(moment):
    return moment.strftime("%Y-%m-%dT%H:%M:%S.%f")[:-3] + "Z"


def parse_moment(text):
    """A .NET JSON date (Z, an offset or none, which counts as UTC) as an aware UTC datetime."""
    if text is None:
        return None
    moment = datetime.fromisoformat(text.replace("Z", "+00:00"))
    return moment.replace(tzinfo=timezone.utc) if moment.tzinfo is None else moment.astimezone(timezone.utc)


class Device:
    def __init__(self, kind, host, name):
        self.kind = kind
        self.spec = KINDS[kind]
        self.host = host
        self.name = name
        self.unique_id = str(uuid.uuid4())
        self.lock = threading.Lock()
        self.reads = []        # TagReadTsModel dicts; pointer = index + 1
        self.tokens = {}       # token -> ntpPort given at access (or None)
        self.sessions = {}     # rewind continuation token -> reads still to page
        self.status = {}       # key -> StatusItem dict
        self.antennas = {}
        self.is_sync = False
        self.sync_requested = False

    def command(self, line):
        words = line.split()
        if not words:
            return
        keys = self.spec["keys"]
        if words[0] == "temp" and len(words) == 3 and "temp " + words[1] in keys:
            self.set_status(keys["temp " + words[1]], NUMERIC, {"Value": int(words[2])})
        elif words[0] == "battery" and len(words) == 3:
            self.set_status(keys["battery"], BATTERY, {"Level": int(words[1]), "Charging": words[2] == "1"})
        elif words[0] == "antenna" and len(words) == 3 and "antenna" in keys:
            with self.lock:
                self.antennas[words[1]] = words[2] == "1"
                antennas = dict(self.antennas)
            self.set_status(keys["antenna"], ANTENNAS, antennas)
        elif words[0] == "sync" and len(words) == 2:
            with self.lock:
                self.is_sync = words[1] == "1"
        elif words[0] == "syncrequest" and len(words) == 1 and "syncforce" in self.spec["paths"]:
            with self.lock:
                self.sync_requested = True
        elif words[0].isdigit() and len(words) in (2, 3):
            self.add_read(int(words[0]), int(words[1]), int(words[2]) if len(words) == 3 else 1)
        else:
            raise ValueError("unknown command: " + line)

    def set_status(self, key, status_type, value):
        with self.lock:
            self.status[key] = {"StatusType": status_type, "StatusValue": json.dumps(value)}

    def add_read(self, chip, read_type, antenna):
        now = time.time()
        read = {"ReadType": read_type,
                "Moment": datetime.fromtimestamp(now).strftime("%Y-%m-%dT%H:%M:%S.%f")[:-3],
                "UtcMoment": utc_text(datetime.fromtimestamp(now, timezone.utc)),
                "Chip": chip, "TimingPoint": self.name, "RaceCode": None, "Payload": {}}
        if self.spec["read_antenna"]:
            read["Antena"] = antenna
        with self.lock:
            self.reads.append(read)
            print("read %d: chip %d type %d antenna %d" % (len(self.reads), chip, read_type, antenna), flush=True)

    def sync_over_sntp(self, address, port):
        """Queries the connector's SNTP responder; a valid server answer makes the device synced."""
        with socket.socket(socket.AF_INET, socket.SOCK_DGRAM) as sock:
            sock.bind((self.host, 0))
            sock.settimeout(5)
            sent = time.time() + NTP_EPOCH_OFFSET
            transmit = struct.pack("!II", int(sent), int((sent % 1) * 2 ** 32))
            # Leap indicator 0, version 4, mode 3 (client); only the transmit timestamp is set.
            sock.sendto(bytes([0x23]) + bytes(39) + transmit, (address, port))
            try:
                answer, _ = sock.recvfrom(512)
            except socket.timeout:
                print("sntp: no answer from %s:%d" % (address, port), flush=True)
                return
            arrived = time.time() + NTP_EPOCH_OFFSET
        if len(answer) < 48 or answer[0] & 0x07 != 4 or answer[24:32] != transmit:
            print("sntp: not an answer to our query", flush=True)
            return

        def seconds(offset):
            whole, fraction = struct.unpack("!II", answer[offset:offset + 8])
            return whole + fraction / 2 ** 32

        offset = ((seconds(32) - sent) + (seconds(40) - arrived)) / 2
        print("sntp: synced with %s:%d, offset %.6f s" % (address, port, offset), flush=True)
        with self.lock:
            self.is_sync = True


def make_handler(device):
    paths = device.spec["paths"]

    class Handler(BaseHTTPRequestHandler):
        def log_message(self, format, *args):
            # The connector polls every 600 ms; only commands, logins and syncs are printed.
            pass

        def reply(self, code, body=None):
            data = b"" if body is None else json.dumps(body).encode()
            self.send_response(code)
            self.send_header("Content-Type", "application/json")
            self.send_header("Content-Length", str(len(data)))
            self.end_headers()
            self.wfile.write(data)

        def body(self):
            return self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode()

        def authorized(self, query):
            with device.lock:
                return query.get("token", [None])[0] in device.tokens

        def do_GET(self):
            url = urlparse(self.path)
            query = parse_qs(url.query)
            if url.path == paths["access"]:
                if "systemUser" not in query:
                    return self.reply(400, {"Message": "systemUser is required"})
                token = str(uuid.uuid4())
                ntp_port = int(query["ntpPort"][0]) if "ntpPort" in query and "syncrequest" in paths else None
                with device.lock:
                    device.tokens[token] = ntp_port
                    pointer = len(device.reads)
                print("access: %s, connector %s, ntp port %s" % (
                    query["systemUser"][0], query.get("tsConnectorVersion", ["?"])[0], ntp_port), flush=True)
                return self.reply(200, {"Token": token, "TagReadPointer": pointer,
                                        "Info": {"UniqueId": device.unique_id, "Name": device.name,
                                                 "Type": device.spec["type"], "Payload": {}}})
            if url.path not in (paths["tagread"], paths["status"], paths["rewind"]):
                return self.reply(404)
            if not self.authorized(query):
                return self.reply(401, {"Message": "unknown token"})
            if url.path == paths["tagread"]:
                skip, take = int(query["skip"][0]), int(query["take"][0])
                with device.lock:
                    page = device.reads[skip:skip + take]
                return self.reply(200, [{"Pointer": skip + i + 1, "TagRead": read} for i, read in enumerate(page)])
            if url.path == paths["status"]:
                with device.lock:
                    return self.reply(200, {"IsSync": device.is_sync, "IsTsConnectorSyncRequested": device.sync_requested,
                                            "Status": dict(device.status),
                                            "Moment": utc_text(datetime.now(timezone.utc))})
            session = query.get("continuationToken", [None])[0]
            with device.lock:
                if session not in device.sessions:
                    return self.reply(404, {"Message": "unknown continuation token"})
                page, rest = device.sessions[session][:REWIND_PAGE], device.sessions[session][REWIND_PAGE:]
                if rest:
                    device.sessions[session] = rest
                else:
                    del device.sessions[session]
            return self.reply(200, {"ContinuationToken": session if rest else None,
                                    "TotalCount": len(page), "Data": page})

        def do_POST(self):
            url = urlparse(self.path)
            query = parse_qs(url.query)
            if url.path == "/stub/command":
                try:
                    for line in self.body().splitlines():
                        device.command(line)
                except (ValueError, KeyError) as e:
                    return self.reply(400, {"Message": str(e)})
                return self.reply(200)
            if url.path not in (paths["rewind"], paths.get("syncforce"), paths.get("syncrequest")):
                return self.reply(404)
            if not self.authorized(query):
                return self.reply(401, {"Message": "unknown token"})
            if url.path == paths["rewind"]:
                entry = json.loads(self.body() or "{}")
                start, end = parse_moment(entry.get("From")), parse_moment(entry.get("To"))
                session = str(uuid.uuid4())
                with device.lock:
                    device.sessions[session] = [
                        read for read in device.reads
                        if (start is None or parse_moment(read["UtcMoment"]) >= start)
                        and (end is None or parse_moment(read["UtcMoment"]) <= end)]
                return self.reply(200, {"ContinuationToken": session})
            if url.path == paths["syncforce"]:
                clock = parse_moment(json.loads(self.body()))
                print("sync force: connector clock %s, offset %.6f s" % (
                    clock.isoformat(), (clock - datetime.now(timezone.utc)).total_seconds()), flush=True)
                with device.lock:
                    device.is_sync = True
                    device.sync_requested = False
                return self.reply(204)
            with device.lock:
                ntp_port = device.tokens[query["token"][0]]
            if ntp_port is None:
                return self.reply(409, {"Message": "no ntpPort was given at access"})
            threading.Thread(target=device.sync_over_sntp, args=(self.client_address[0], ntp_port),
                             daemon=True).start()
            return self.reply(202)

    return Handler


def read_stdin(device):
    for line in sys.stdin:
        try:
            device.command(line)
        except (ValueError, KeyError) as e:
            print(e, flush=True)


def main():
    parser = argparse.ArgumentParser(description="Local timing reader stand-in")
    parser.add_argument("--kind", choices=KINDS, required=True)
    parser.add_argument("--host")
    parser.add_argument("--port", type=int)
    parser.add_argument("--name")
    args = parser.parse_args()
    spec = KINDS[args.kind]
    host, port = args.host or spec["host"], args.port or spec["port"]
    device = Device(args.kind, host, args.name or "%s %s" % (args.kind, host))
    server = ThreadingHTTPServer((host, port), make_handler(device))
    print("%s reader stand-in on %s:%d" % (args.kind, host, port), flush=True)
    threading.Thread(target=read_stdin, args=(device,), daemon=True).start()
    server.serve_forever()


if __name__ == "__main__":
    main()
