#!/usr/bin/env python3
"""STAND-IN: the licence portal's HTTP gateway scripts (a licence server). It always refuses.

A POST to /gatewaysExt/<script> of a known script is answered with the portal's reply envelope
{"ReturnMessage": {..., "ReturnCode": <non-zero>, "ErrorText": ...}, "Result": null}:
with HTTP 409 when the request lacks the script's parameters or names a malformed ticket, else with
HTTP 200 and the refusal. Any other path gives 404.
Usage: portal.py [port]   (listens on 127.0.0.1, port 18080 by default)"""
import json
import re
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs

REQUIRED = {
    'getCustomerId.php': ['username', 'userpasswd'],
    'getCustomerTickets.php': ['CUSTOMERID', 'STATUS'],
    'getCustomerLicenses.php': ['CUSTOMERID'],
    'getTicketInformation.php': ['id', 'details'],
    'ReadContextData.php': ['CONTEXT'],
    'activateMultipleLicenses_LB.php': ['TICKET_COUNT', 'FIRMCODE', 'CONTEXT'],
    'returnMultipleLicenses_LB.php': ['TICKET_COUNT', 'FIRMCODE', 'CONTEXT'],
    'sendReceiptMultipleTickets_LB.php': ['TICKET_COUNT', 'CONTEXT'],
}
TICKET = re.compile(r'^[0-9A-Z]{5}(-[0-9A-Z]{5}){4}$')
REFUSED = 403000001
MALFORMED = 409000001


class Portal(BaseHTTPRequestHandler):
    def do_POST(self):
        script = self.path.split('?')[0]
        if not script.startswith('/gatewaysExt/') or script[len('/gatewaysExt/'):] not in REQUIRED:
            self.send_error(404)
            return
        script = script[len('/gatewaysExt/'):]
        body = self.rfile.read(int(self.headers.get('Content-Length') or 0)).decode('utf-8', 'replace')
        query = parse_qs(body, keep_blank_values=True)
        missing = [name for name in REQUIRED[script] if not query.get(name, [''])[0]]
        if script == 'getTicketInformation.php' and not missing and not TICKET.match(query['id'][0]):
            missing = ['id']
        if missing:
            status, code, text = 409, MALFORMED, 'Missing or malformed parameter: ' + ', '.join(missing)
        else:
            status, code, text = 200, REFUSED, 'The licence portal refuses this request (' + script + ').'
        reply = json.dumps({'ReturnMessage': {'Application': 'LicensePortal', 'Function': script, 'Version': '1.0',
                                              'ReturnCode': code, 'ErrorText': text}, 'Result': None}).encode('utf-8')
        self.send_response(status)
        self.send_header('Content-Type', 'application/json; charset=utf-8')
        self.send_header('Content-Length', str(len(reply)))
        self.end_headers()
        self.wfile.write(reply)

    def log_message(self, format, *args):
        pass


if __name__ == '__main__':
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 18080
    ThreadingHTTPServer(('127.0.0.1', port), Portal).serve_forever()
