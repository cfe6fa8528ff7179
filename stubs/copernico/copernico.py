#!/usr/bin/env python3
"""Stand-in for the Copernico endpoint that the connector's Copernico exporter talks to.

A plain HTTP server on 127.0.0.1 (default port 8095). The exporter tests the URL with a GET and
posts batches of reads as a JSON array; each answer is a JSON body {"result": {"code", "message"}}
where code 1 means accepted. A GET is accepted; a POST is accepted when its body is a JSON array
of reads that each carry a Chip, and each read is appended as one JSON line to the output file
(default /tmp/copernico-reads.jsonl). Anything else gets code 0 and the reason.

Start: python3 stubs/copernico/copernico.py [--port 8095] [--out /tmp/copernico-reads.jsonl]
"""
import argparse
import json
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer


def answer(handler, code, message):
    body = json.dumps({"result": {"code": code, "message": message}}).encode()
    handler.send_response(200)
    handler.send_header("Content-Type", "application/json")
    handler.send_header("Content-Length", str(len(body)))
    handler.end_headers()
    handler.wfile.write(body)


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        answer(self, 1, "ready")

    def do_POST(self):
        raw = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        try:
            reads = json.loads(raw)
        except ValueError as e:
            return answer(self, 0, "not JSON: %s" % e)
        if not isinstance(reads, list) or not all(isinstance(r, dict) and r.get("Chip") for r in reads):
            return answer(self, 0, "expected a list of reads with a Chip")
        with open(self.server.out, "a") as f:
            for read in reads:
                f.write(json.dumps(read) + "\n")
        answer(self, 1, "%d reads received" % len(reads))

    def log_message(self, fmt, *args):
        pass


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=8095)
    parser.add_argument("--out", default="/tmp/copernico-reads.jsonl")
    args = parser.parse_args()
    server = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    server.out = args.out
    server.serve_forever()


if __name__ == "__main__":
    main()
