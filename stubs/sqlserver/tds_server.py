#!/usr/bin/env python3
"""A stand-in for SQL Server, used here by the Racetec and Cronometrar exporters through SqlDatabaseConnector.

A TDS 7.4 listener on 127.0.0.1 that runs the SQL batches it is sent on SQLite. Each database named at
login (Database/Initial Catalog of the connection string) is the file <data>/<name>.sqlite; the files are
created from schema.sql and seed.sql beside this script when missing. A login naming any other database
is refused with errors 4060 and 18456, so the login fails (SqlClient counts 4060 as transient and tries
once more after its ConnectRetryInterval, 10 s, as against SQL Server). No encryption (PRELOGIN answers
"not supported"); any SQL login and password is accepted. Requests: PRELOGIN, LOGIN7, SQL batches,
attention, and RPC calls of sp_executesql, as SqlClient sends a command with parameters: NVARCHAR and
integer values, bound to SQLite by their names (@chip).

Batches run as they come, except `convert(Datetime, '<text>', 103)`, which is replaced by the value SQL
Server would store: the date read in style 103 (day before month; a string starting with a four-digit
year is read year-day-month, so the exporter's 'yyyy-dd-MM HH:mm:ss.fff' gives its own moment), rounded
to DATETIME's 1/300 s and written as the literal 'yyyy-mm-dd hh:mm:ss.fff' (e.g. '2024-25-03
14:05:06.789' -> '2024-03-25 14:05:06.790'). Results come back with column types read from their
values: INT/BIGINT, FLOAT, NVARCHAR, DATETIME for columns declared DATETIME; SQLite errors as ERROR.

    python3 stubs/sqlserver/tds_server.py [--data DIR] [--port 1433]
"""
import argparse
import datetime
import os
import re
import socketserver
import sqlite3
import struct

HERE = os.path.dirname(os.path.abspath(__file__))
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])  # SQL_Latin1_General_CP1_CI_AS
EPOCH = datetime.datetime(1900, 1, 1)
CONVERT_103 = re.compile(r"convert\s*\(\s*datetime\s*,\s*'([^']*)'\s*,\s*103\s*\)", re.I)
DATE_103 = re.compile(r"\s*(\d{1,4})[-/.](\d{1,2})[-/.](\d{1,4})"
                      r"(?:\s+(\d{1,2}):(\d{1,2})(?::(\d{1,2})(?:[.:](\d{1,3}))?)?)?\s*")
COMMANDS = {'SELECT': 0xC1, 'INSERT': 0xC3, 'DELETE': 0xC4, 'UPDATE': 0xC5}


class SqlError(Exception):
    def __init__(self, number, message):
        super().__init__(message)
        self.number = number


def sections(path):
    """Splits a file into its '-- database: Name' sections."""
    result, name = {}, None
    with open(path, encoding='utf-8') as f:
        for line in f:
            m = re.match(r'--\s*database:\s*(\w+)', line)
            if m:
                name = m.group(1)
                result[name] = ''
            elif name:
                result[name] += line
    return result


def prepare(data):
    os.makedirs(data, exist_ok=True)
    seed = sections(os.path.join(HERE, 'seed.sql'))
    for name, schema in sections(os.path.join(HERE, 'schema.sql')).items():
        path = os.path.join(data, name + '.sqlite')
        if not os.path.exists(path):
            con = sqlite3.connect(path)
            con.executescript(schema + seed.get(name, ''))
            con.close()


def find_database(data, name):
    """Database names compare case-insensitively, as under SQL Server's default collation."""
    for file in os.listdir(data):
        if file.lower() == name.lower() + '.sqlite':
            return os.path.join(data, file)
    return None


def ms_to_ticks(ms):
    return (ms * 3 + 5) // 10  # DATETIME counts 1/300 s, halves rounded up (.995 -> .997)


def convert_103(text):
    m = DATE_103.fullmatch(text)
    if not m:
        raise SqlError(241, 'Conversion failed when converting date and/or time from character string.')
    a, b, c, hh, mi, ss, frac = m.groups()
    day, month, year = (b, c, a) if len(a) == 4 else (a, b, c)
    try:
        if len(year) != 4:
            raise ValueError
        moment = datetime.datetime(int(year), int(month), int(day), int(hh or 0), int(mi or 0), int(ss or 0))
    except ValueError:
        raise SqlError(242, 'The conversion of a varchar data type to a datetime data type resulted in an '
                            'out-of-range value.')
    ticks = ms_to_ticks(int((frac or '0').ljust(3, '0')))
    moment += datetime.timedelta(microseconds=round(ticks * 10000 / 3))
    return moment.strftime('%Y-%m-%d %H:%M:%S') + '.%03d' % round(moment.microsecond / 1000)


def parse_datetime(raw):
    text = raw.decode()
    try:
        return datetime.datetime.strptime(text + ('.000' if '.' not in text else ''), '%Y-%m-%d %H:%M:%S.%f')
    except ValueError:
        return text


sqlite3.register_converter('DATETIME', parse_datetime)


# --- TDS encoding ---------------------------------------------------------------------------------------

def b_varchar(s):
    data = s.encode('utf-16-le')
    return bytes([len(data) // 2]) + data


def us_varchar(s):
    data = s.encode('utf-16-le')
    return struct.pack('<H', len(data) // 2) + data


def token(kind, body):
    return bytes([kind]) + struct.pack('<H', len(body)) + body


def envchange(kind, new, old):
    return token(0xE3, bytes([kind]) + new + old)


def error(number, message, severity=16):
    return token(0xAA, struct.pack('<iBB', number, 1, severity) + us_varchar(message)
                 + b_varchar('sqlite') + b_varchar('') + struct.pack('<i', 1))


def done(status, command=0, rows=0):
    return b'\xFD' + struct.pack('<HHQ', status, command, rows)


def column_type(values):
    """TYPE_INFO and a value encoder for one result column, from the values it holds."""
    values = [v for v in values if v is not None]
    if values and all(isinstance(v, datetime.datetime) for v in values):
        def encode(v):
            days = (v.date() - EPOCH.date()).days
            ms = (v.hour * 3600 + v.minute * 60 + v.second) * 1000 + round(v.microsecond / 1000)
            return b'\x08' + struct.pack('<iI', days, ms_to_ticks(ms))
        return b'\x6F\x08', encode
    if values and all(isinstance(v, int) for v in values):
        if all(-2 ** 31 <= v < 2 ** 31 for v in values):
            return b'\x26\x04', lambda v: b'\x04' + struct.pack('<i', v)
        return b'\x26\x08', lambda v: b'\x08' + struct.pack('<q', v)
    if values and all(isinstance(v, (int, float)) for v in values):
        return b'\x6D\x08', lambda v: b'\x08' + struct.pack('<d', v)

    def encode(v):
        data = (v.hex() if isinstance(v, bytes) else str(v))[:4000].encode('utf-16-le')
        return struct.pack('<H', len(data)) + data
    return b'\xE7' + struct.pack('<H', 8000) + COLLATION, encode


def result_set(description, rows):
    columns = [column_type([row[i] for row in rows]) for i in range(len(description))]
    out = b'\x81' + struct.pack('<H', len(columns))
    for (info, _), col in zip(columns, description):
        out += struct.pack('<IH', 0, 0x0001) + info + b_varchar(col[0])
    for row in rows:
        out += b'\xD1'
        for (info, encode), value in zip(columns, row):
            if value is None:
                out += b'\xFF\xFF' if info[0] == 0xE7 else b'\x00'
            else:
                out += encode(value)
    return out


# --- Session --------------------------------------------------------------------------------------------

class Session(socketserver.BaseRequestHandler):
    data = None

    def receive(self):
        """One message (its packets joined): (type, payload), or (None, None) when the client has gone."""
        kind, payload = None, b''
        while True:
            header = self.read(8)
            if header is None:
                return None, None
            kind, status, length = header[0], header[1], struct.unpack('>H', header[2:4])[0]
            body = self.read(length - 8)
            if body is None:
                return None, None
            payload += body
            if status & 0x01:
                return kind, payload

    def read(self, n):
        data = b''
        while len(data) < n:
            chunk = self.request.recv(n - len(data))
            if not chunk:
                return None
            data += chunk
        return data

    def send(self, payload, kind=0x04):
        size = self.packet_size - 8
        parts = [payload[i:i + size] for i in range(0, len(payload), size)] or [b'']
        for number, part in enumerate(parts, 1):
            status = 0x01 if number == len(parts) else 0x00
            self.request.sendall(struct.pack('>BBHHBB', kind, status, len(part) + 8, 0, number % 256, 0) + part)

    def handle(self):
        self.packet_size = 4096
        self.con = None
        try:
            while True:
                kind, payload = self.receive()
                if kind is None:
                    break
                if kind == 0x12:
                    self.prelogin()
                elif kind == 0x10:
                    if not self.login(payload):
                        break
                elif kind == 0x01 and self.con is not None:
                    self.batch(payload)
                elif kind == 0x03 and self.con is not None:
                    self.rpc(payload)
                elif kind == 0x06:
                    self.send(done(0x20))
                else:
                    self.send(error(16, 'Unsupported request type 0x%02X.' % kind) + done(0x02))
        finally:
            if self.con is not None:
                self.con.close()

    def prelogin(self):
        options = [(0x00, bytes([11, 0, 0, 0, 0, 0])),  # version 11.0
                   (0x01, b'\x02'),  # encryption not supported
                   (0x02, b'\x00'),  # instance ok
                   (0x04, b'\x00')]  # no MARS
        offset = len(options) * 5 + 1
        table, data = b'', b''
        for option, value in options:
            table += struct.pack('>BHH', option, offset + len(data), len(value))
            data += value
        self.send(table + b'\xFF' + data)

    def login(self, p):
        def field(at):
            start, chars = struct.unpack_from('<HH', p, at)
            return p[start:start + chars * 2].decode('utf-16-le')
        user, database = field(40), field(68)
        path = find_database(self.data, database) if database else None
        print('login user=%r database=%r' % (user, database), flush=True)
        if path is None:
            self.send(error(4060, 'Cannot open database "%s" requested by the login. The login failed.'
                            % database, 11)
                      + error(18456, "Login failed for user '%s'." % user, 14) + done(0x02))
            return False
        self.con = sqlite3.connect(path, timeout=10, isolation_level=None, detect_types=sqlite3.PARSE_DECLTYPES)
        requested = struct.unpack_from('<I', p, 8)[0] or 4096
        name = os.path.basename(path)[:-len('.sqlite')]
        ack = token(0xAD, b'\x01' + struct.pack('>I', 0x74000004) + b_varchar('SQLite stand-in') + bytes([11, 0, 0, 0]))
        self.send(envchange(1, b_varchar(name), b_varchar('master'))
                  + envchange(7, bytes([len(COLLATION)]) + COLLATION, b'\x00')
                  + ack
                  + envchange(4, b_varchar(str(requested)), b_varchar(str(self.packet_size)))
                  + done(0))
        self.packet_size = requested
        return True

    def batch(self, p):
        self.run(p[struct.unpack_from('<I', p, 0)[0]:].decode('utf-16-le'))  # after ALL_HEADERS

    def rpc(self, p):
        """sp_executesql (procedure id 10): the statement, its declarations, then the values by name."""
        at = struct.unpack_from('<I', p, 0)[0]
        if struct.unpack_from('<HH', p, at) != (0xFFFF, 10):
            return self.send(error(2812, 'Only sp_executesql is supported.') + done(0x02))
        at += 6  # procedure id and option flags
        values = []
        while at < len(p):
            name = p[at + 1:at + 1 + p[at] * 2].decode('utf-16-le')
            at += 2 + p[at] * 2  # name and status flags
            kind = p[at]
            if kind == 0xE7:  # NVARCHAR: max length, collation, then its length and characters
                length = struct.unpack_from('<H', p, at + 8)[0]
                value = None if length == 0xFFFF else p[at + 10:at + 10 + length].decode('utf-16-le')
                at += 10 + (0 if value is None else length)
            elif kind == 0x26:  # INTN: max length, then its length and value
                value = int.from_bytes(p[at + 3:at + 3 + p[at + 2]], 'little', signed=True) if p[at + 2] else None
                at += 3 + p[at + 2]
            else:
                return self.send(error(8016, 'Parameter type 0x%02X is not supported.' % kind) + done(0x02))
            values.append((name.lstrip('@'), value))
        self.run(values[0][1], {name: value for name, value in values[2:]})

    def run(self, sql, parameters=()):
        print('batch: %s %s' % (sql, parameters or ''), flush=True)
        command = COMMANDS.get(sql.split(None, 1)[0].upper() if sql.split() else '', 0)
        try:
            cursor = self.con.execute(CONVERT_103.sub(lambda m: "'%s'" % convert_103(m.group(1)), sql), parameters)
            if cursor.description:
                rows = cursor.fetchall()
                self.send(result_set(cursor.description, rows) + done(0x10, command, len(rows)))
            elif cursor.rowcount >= 0:
                self.send(done(0x10, command, cursor.rowcount))
            else:
                self.send(done(0x00, command))
        except SqlError as e:
            self.send(error(e.number, str(e)) + done(0x02))
        except sqlite3.Error as e:
            self.send(error(50000, str(e)) + done(0x02))


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


def main():
    parser = argparse.ArgumentParser(description='SQL Server stand-in on SQLite')
    parser.add_argument('--data', default='/tmp/sqlserver-standin', help='folder of the <database>.sqlite files')
    parser.add_argument('--port', type=int, default=1433)
    args = parser.parse_args()
    prepare(args.data)
    Session.data = args.data
    with Server(('127.0.0.1', args.port), Session) as server:
        print('listening on 127.0.0.1:%d, databases in %s' % (args.port, args.data), flush=True)
        server.serve_forever()


if __name__ == '__main__':
    main()
