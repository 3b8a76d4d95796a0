// Stand-in for the OpenID Connect providers behind Google and Microsoft sign-in (sign-in services
// that can't be reached here). Each first path segment is a provider of its own, with the issuer
// http://127.0.0.1:PORT/NAME; all of them sign with one RSA key made at start:
//   GET  /NAME/.well-known/openid-configuration  the discovery document (issuer, jwks_uri)
//   GET  /NAME/keys                              the public key as a JSON Web Key Set
//   POST /NAME/token                             signs the posted JSON claims (a signed-in user's,
//        with "aud" the client id) as an RS256 ID token of that issuer, valid for an hour
// Usage: node server.js [port] (default 4011), bound to 127.0.0.1.
const http = require('http');
const crypto = require('crypto');

const port = Number(process.argv[2] || process.env.OPENID_PORT || 4011);
const { publicKey, privateKey } = crypto.generateKeyPairSync('rsa', { modulusLength: 2048 });
const kid = crypto.randomUUID();
const jwk = { ...publicKey.export({ format: 'jwk' }), kid, use: 'sig', alg: 'RS256' };

const base64url = (value) => Buffer.from(typeof value === 'string' ? value : JSON.stringify(value)).toString('base64url');

function send(res, status, body) {
  res.writeHead(status, { 'Content-Type': 'application/json' });
  res.end(JSON.stringify(body));
}

http.createServer((req, res) => {
  const [, name, ...rest] = new URL(req.url, 'http://127.0.0.1').pathname.split('/');
  const route = `${req.method} /${rest.join('/')}`;
  const issuer = `http://127.0.0.1:${port}/${name}`;
  if (!name) return send(res, 404, { error: 'not_found' });
  if (route === 'GET /.well-known/openid-configuration') {
    return send(res, 200, { issuer, jwks_uri: `${issuer}/keys`, id_token_signing_alg_values_supported: ['RS256'] });
  }
  if (route === 'GET /keys') return send(res, 200, { keys: [jwk] });
  if (route !== 'POST /token') return send(res, 404, { error: 'not_found' });
  let body = '';
  req.on('data', (chunk) => { body += chunk; });
  req.on('end', () => {
    let claims;
    try { claims = JSON.parse(body || '{}'); } catch { return send(res, 400, { error: 'invalid_request' }); }
    const now = Math.floor(Date.now() / 1000);
    const unsigned = `${base64url({ alg: 'RS256', typ: 'JWT', kid })}.${base64url({ iss: issuer, iat: now, nbf: now, exp: now + 3600, ...claims })}`;
    const signature = crypto.sign('sha256', Buffer.from(unsigned), privateKey).toString('base64url');
    send(res, 200, { id_token: `${unsigned}.${signature}`, token_type: 'Bearer' });
  });
}).listen(port, '127.0.0.1', () => console.log(`openid stand-in on http://127.0.0.1:${port}`));
