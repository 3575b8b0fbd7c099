#!/usr/bin/env python3
"""Stand-in for the SMS gateway that GlobalFunctions.SendSMS calls, which cannot be had here.

Listens on 127.0.0.1 (port from the first argument, default 8026) and answers each GET or POST of
/sendsms?user=..&password=..&mobile=..&senderid=..&message=.. with a JSON object of the mobile,
sender id and message it received. It sends no SMS. Start it with: python3 stubs/SmsGateway/sms_gateway.py 8026
"""
import json
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlsplit


class Gateway(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        query = {name: values[0] for name, values in parse_qs(url.query).items()}
        if url.path != "/sendsms" or not query.get("mobile"):
            self.answer(400, {"status": "refused", "error": "no mobile"})
        else:
            self.answer(200, {"status": "accepted", "mobile": query["mobile"],
                              "senderid": query.get("senderid", ""), "message": query.get("message", "")})

    do_POST = do_GET

    def answer(self, status, body):
        data = json.dumps(body).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", int(sys.argv[1]) if len(sys.argv) > 1 else 8026), Gateway).serve_forever()
