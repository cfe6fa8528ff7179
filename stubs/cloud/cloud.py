#!/usr/bin/env python3
"""A stand-in for the TsCloud v1 HTTP API, used here so that the connector's cloud client
(TsCloudClient.v1 v1Client, TsCloudClientWrapper) can log in, list races, connect, and receive the
status and tag reads of cloud devices, ask for a rewind and a sync, on this machine.

    python3 stubs/cloud/cloud.py [--port 8090] [--environment test]

It listens on 127.0.0.1 (default port 8090) and serves the paths the client calls:
  POST api/v1/Login              any non-empty Email and Pass; Enterprise is the email's domain.
  GET  api/v1/Races              the races of ?Enterprise= in races.json (read on each call).
  GET  api/v1/TsConnectorAccess  for a ?RaceCode= in races.json: a new Token and TagReadPointer,
                                 the last pointer of the race added before CurrentSessionUTCStart,
                                 so a session gets the reads added after it started.
  GET  api/v1/Status             the devices of the token's race, their sensors and last sync.
  GET  api/v1/TagRead            the read pages of the token's race with pointer > Skip, at most
                                 Take of them.
  GET  api/v1/RewindRequest      writes the device's reads at TimingPoint between FromFilter and
                                 ToFilter (a time without offset is local time) into Azure Table
                                 storage (Azurite on 127.0.0.1:10002, table <environment>0TsRaces,
                                 --environment being the connector's telrinex.environment, the
                                 columns RaceTagReadsProvider reads) and answers the table
                                 endpoint, a query for those rows and a read SAS for the table.
  POST api/v1/SyncRequest        sets the device's LastSyncResolved to now.
The token goes in "Authorization: Bearer <token>"; without a known one the answer is 401.

The tester adds devices and reads per race, one command a line, on standard input (answered with
one JSON line each) or as the body of POST /control (several lines, answered with a JSON list).
Words split as in a shell: quote a name with spaces or a JSON value in single quotes.
  device RACE UNIQUEID NAME TYPE TIMINGPOINT [KEY=VALUE ...]
      registers (or replaces) a device; TYPE is the number of the device type (1, 2, 10, 50);
      each KEY=VALUE is a sensor value: an integer, true/false, a JSON object (Battery when it
      has "Level", else RfidAntenna) or else a string.
  read RACE UNIQUEID CHIP [CHIP ...]
      adds one read page for the device, the next pointer of the race (1, 2, 3...), with one chip
      read per CHIP at the current time on antenna 1.
"""
import argparse
import base64
import datetime
import hashlib
import hmac
import json
import os
import re
import shlex
import sys
import threading
import urllib.error
import urllib.parse
import urllib.request
import uuid
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

HOST = "127.0.0.1"
TABLE_ENDPOINT = "http://127.0.0.1:10002"
ACCOUNT = "devstoreaccount1"
# Azurite's published development account key.
ACCOUNT_KEY = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw=="
RACES_FILE = os.path.join(os.path.dirname(os.path.abspath(__file__)), "races.json")

lock = threading.Lock()
tokens = {}  # token -> race code
races = {}   # race code -> {"devices": {uid: device}, "pages": [page]}
environment = "test"


def utcnow():
    return datetime.datetime.now(datetime.timezone.utc)


def iso(moment):
    """A UTC time with Z, a naive (local) time without offset."""
    text = moment.strftime("%Y-%m-%dT%H:%M:%S.%f")
    return text + "Z" if moment.tzinfo else text


def parse_time(text):
    """ISO 8601 as .NET writes it ("o", up to 7 fraction digits); no offset means local time."""
    text = re.sub(r"(\.\d{6})\d+", r"\1", text.strip()).replace("Z", "+00:00")
    return datetime.datetime.fromisoformat(text).astimezone(datetime.timezone.utc)


def guid(text):
    try:
        return str(uuid.UUID(text or ""))
    except ValueError:
        return None


def load_races():
    with open(RACES_FILE) as f:
        return json.load(f)


def race_state(race):
    return races.setdefault(race, {"devices": {}, "pages": []})


def sensor(value):
    if re.fullmatch(r"-?\d+", value):
        return {"StatusType": 0, "StatusValue": json.dumps({"Value": int(value)})}
    if value.lower() in ("true", "false"):
        return {"StatusType": 1, "StatusValue": json.dumps({"Value": value.lower() == "true"})}
    if value.startswith("{"):
        return {"StatusType": 51 if "Level" in json.loads(value) else 50, "StatusValue": value}
    return {"StatusType": 2, "StatusValue": json.dumps({"Value": value})}


def command(line):
    """Runs one tester command and returns its answer."""
    words = shlex.split(line)
    if not words:
        return None
    with lock:
        if words[0] == "device" and len(words) >= 6:
            race, uid, name, dtype, point = words[1], guid(words[2]), words[3], int(words[4]), words[5]
            if uid is None:
                return {"error": "not a unique id: " + words[2]}
            sensors = dict(w.split("=", 1) for w in words[6:])
            race_state(race)["devices"][uid] = {
                "DeviceInfo": {"UniqueId": uid, "Name": name, "Type": dtype},
                "DeviceStatus": {"Status": {k: sensor(v) for k, v in sensors.items()}, "Moment": iso(utcnow())},
                "TimingPoint": point,
                "IsDisconnected": False,
            }
            return {"device": uid, "race": race}
        if words[0] == "read" and len(words) >= 4:
            race, uid = words[1], guid(words[2])
            state = race_state(race)
            device = state["devices"].get(uid)
            if device is None:
                return {"error": "unknown device " + words[2] + " in race " + race}
            now = utcnow()
            pointer = len(state["pages"]) + 1
            state["pages"].append({"Pointer": pointer, "added": now, "uid": uid, "reads": [
                {"ReadType": 0, "Moment": iso(now.astimezone().replace(tzinfo=None)), "UtcMoment": iso(now),
                 "utc": now, "Antena": 1, "Chip": chip, "TimingPoint": device["TimingPoint"], "RaceCode": race}
                for chip in words[3:]]})
            return {"pointer": pointer, "race": race}
    return {"error": "unknown command: " + line.strip()}


def page_json(page, device):
    return {
        "DeviceInfo": device["DeviceInfo"],
        "Pointer": page["Pointer"],
        "TagReadList": [{"Pointer": i + 1, "TagRead": {k: v for k, v in read.items() if k != "utc"}}
                        for i, read in enumerate(page["reads"])],
    }


def table_request(method, path, body):
    """One Table service call on Azurite, signed with Shared Key Lite."""
    date = utcnow().strftime("%a, %d %b %Y %H:%M:%S GMT")
    to_sign = date + "\n/" + ACCOUNT + "/" + ACCOUNT + "/" + path
    signature = base64.b64encode(hmac.new(base64.b64decode(ACCOUNT_KEY), to_sign.encode(), hashlib.sha256).digest()).decode()
    request = urllib.request.Request(
        TABLE_ENDPOINT + "/" + ACCOUNT + "/" + path, data=json.dumps(body).encode(), method=method,
        headers={"x-ms-date": date, "x-ms-version": "2019-02-02", "DataServiceVersion": "3.0",
                 "Content-Type": "application/json", "Accept": "application/json;odata=nometadata",
                 "Prefer": "return-no-content", "Authorization": "SharedKeyLite " + ACCOUNT + ":" + signature})
    try:
        urllib.request.urlopen(request).close()
    except urllib.error.HTTPError as e:
        if e.code != 409:  # the table, or this very read, is already there
            raise


def read_sas(table):
    """Service SAS for reading the table, signed with the account key (version 2017-07-29)."""
    version, expiry = "2017-07-29", (utcnow() + datetime.timedelta(hours=1)).strftime("%Y-%m-%dT%H:%M:%SZ")
    to_sign = "\n".join(["r", "", expiry, "/table/" + ACCOUNT + "/" + table.lower(), "", "", "", version, "", "", "", ""])
    signature = base64.b64encode(hmac.new(base64.b64decode(ACCOUNT_KEY), to_sign.encode(), hashlib.sha256).digest()).decode()
    return "?" + urllib.parse.urlencode({"sv": version, "tn": table, "sp": "r", "se": expiry, "sig": signature})


def rewind(race, device, timing_point, start, end):
    table = environment + "0TsRaces"
    partition = "race[" + race + "]-timingpoint[" + timing_point + "]"
    uid = device["DeviceInfo"]["UniqueId"]
    with lock:
        pages = [p for p in races[race]["pages"] if p["uid"] == uid]
    table_request("POST", "Tables", {"TableName": table})
    for page in pages:
        for i, read in enumerate(page["reads"]):
            if read["TimingPoint"] != timing_point or (start and read["utc"] < start) or (end and read["utc"] > end):
                continue
            table_request("POST", table, {
                "PartitionKey": partition,
                "RowKey": "%s-%s-%010d-%04d" % (uid, read["utc"].strftime("%Y%m%d%H%M%S%f"), page["Pointer"], i + 1),
                "TipoLectura": read["ReadType"], "Antena": read["Antena"], "Chip": read["Chip"],
                "UniqueId": uid, "UniqueId@odata.type": "Edm.Guid", "Name": device["DeviceInfo"]["Name"],
                "TimingPoint": timing_point, "RaceCode": race,
                # Hora keeps the local wall-clock time of the read, as Moment does.
                "Hora": read["Moment"] + "Z", "Hora@odata.type": "Edm.DateTime",
                "HoraUTC": read["UtcMoment"], "HoraUTC@odata.type": "Edm.DateTime"})
    query = "PartitionKey eq '" + partition.replace("'", "''") + "' and UniqueId eq guid'" + uid + "'"
    if start:
        query += " and HoraUTC ge datetime'" + iso(start) + "'"
    if end:
        query += " and HoraUTC le datetime'" + iso(end) + "'"
    return {"PrimaryUri": TABLE_ENDPOINT + "/" + ACCOUNT, "SecondaryUri": TABLE_ENDPOINT + "/" + ACCOUNT + "-secondary",
            "Query": query, "Token": read_sas(table)}


class Handler(BaseHTTPRequestHandler):
    def log_message(self, format, *args):
        pass

    def answer(self, status, body=None):
        data = b"" if body is None else json.dumps(body).encode()
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def body(self):
        return self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode()

    def race(self):
        auth = self.headers.get("Authorization") or ""
        with lock:
            return tokens.get(auth[7:]) if auth.startswith("Bearer ") else None

    def do_POST(self):
        path = urllib.parse.urlparse(self.path).path
        if path == "/control":
            try:
                answers = [command(line) for line in self.body().splitlines()]
            except ValueError as e:
                return self.answer(400, {"error": str(e)})
            return self.answer(200, [a for a in answers if a is not None])
        if path == "/api/v1/Login":
            entry = json.loads(self.body() or "{}")
            email, password = entry.get("Email") or "", entry.get("Pass") or ""
            if not email.strip() or not password:
                return self.answer(401, {"Message": "email and password are required"})
            return self.answer(200, {"Enterprise": email.rsplit("@", 1)[-1].lower()})
        if path == "/api/v1/SyncRequest":
            race = self.race()
            if race is None:
                return self.answer(401)
            entry = json.loads(self.body() or "{}")
            with lock:
                device = races[race]["devices"].get(guid(entry.get("UniqueId")))
                if device is None:
                    return self.answer(404, {"Message": "unknown device"})
                device["LastSyncResolved"] = iso(utcnow())
            return self.answer(200)
        self.answer(404)

    def do_GET(self):
        url = urllib.parse.urlparse(self.path)
        query = {k: v[0] for k, v in urllib.parse.parse_qs(url.query).items()}
        if url.path == "/api/v1/Races":
            return self.answer(200, load_races().get((query.get("Enterprise") or "").lower(), []))
        if url.path == "/api/v1/TsConnectorAccess":
            race = query.get("RaceCode") or ""
            if not any(r.get("IdRace") == race for rs in load_races().values() for r in rs):
                return self.answer(404, {"Message": "unknown race " + race})
            start = parse_time(query["CurrentSessionUTCStart"]) if "CurrentSessionUTCStart" in query else utcnow()
            token = uuid.uuid4().hex
            with lock:
                tokens[token] = race
                before = [p["Pointer"] for p in race_state(race)["pages"] if p["added"] < start]
            return self.answer(200, {"Token": token, "TagReadPointer": max(before, default=0)})
        race = self.race()
        if url.path not in ("/api/v1/Status", "/api/v1/TagRead", "/api/v1/RewindRequest"):
            return self.answer(404)
        if race is None:
            return self.answer(401)
        with lock:
            state = races[race]
            if url.path == "/api/v1/Status":
                answer = json.loads(json.dumps(list(state["devices"].values())))
            elif url.path == "/api/v1/TagRead":
                skip, take = int(query.get("Skip", 0)), int(query.get("Take", 1000))
                pages = [p for p in state["pages"] if p["Pointer"] > skip][:take]
                answer = [page_json(p, state["devices"][p["uid"]]) for p in pages]
            device = state["devices"].get(guid(query.get("DeviceUniqueId")))
        if url.path != "/api/v1/RewindRequest":
            return self.answer(200, answer)
        if device is None:
            return self.answer(404, {"Message": "unknown device"})
        start = parse_time(query["FromFilter"]) if "FromFilter" in query else None
        end = parse_time(query["ToFilter"]) if "ToFilter" in query else None
        try:
            answer = rewind(race, device, query.get("TimingPoint") or device["TimingPoint"], start, end)
        except urllib.error.URLError as e:
            return self.answer(502, {"Message": "table storage: " + str(e)})
        self.answer(200, answer)


def read_stdin():
    for line in sys.stdin:
        try:
            answer = command(line)
        except Exception as e:
            answer = {"error": str(e)}
        if answer is not None:
            print(json.dumps(answer), flush=True)


def main():
    global environment
    parser = argparse.ArgumentParser(description="TsCloud v1 stand-in")
    parser.add_argument("--port", type=int, default=8090)
    parser.add_argument("--environment", default="test", help="telrinex.environment of the connector (table name prefix)")
    args = parser.parse_args()
    environment = args.environment
    server = ThreadingHTTPServer((HOST, args.port), Handler)
    print("cloud stand-in on http://%s:%d" % (HOST, args.port), flush=True)
    threading.Thread(target=read_stdin, daemon=True).start()
    server.serve_forever()


if __name__ == "__main__":
    main()
