// Stand-in for Facebook's Graph API (a sign-in service that can't be reached here).
// It answers GET /me?fields=...&access_token=... for the access tokens listed in profiles.json,
// with only the fields asked for, and an unknown or missing token with a 400 OAuthException,
// as the Graph does. Usage: node server.js [port] (default 4010), bound to 127.0.0.1.
const http = require('http');
const fs = require('fs');
const path = require('path');

const profiles = JSON.parse(fs.readFileSync(path.join(__dirname, 'profiles.json'), 'utf8'));
const port = Number(process.argv[2] || process.env.FACEBOOK_GRAPH_PORT || 4010);

function send(res, status, body) {
  res.writeHead(status, { 'Content-Type': 'application/json' });
  res.end(JSON.stringify(body));
}

http.createServer((req, res) => {
  const url = new URL(req.url, 'http://127.0.0.1');
  if (req.method !== 'GET' || url.pathname !== '/me') {
    return send(res, 404, { error: { message: 'Unknown path', type: 'GraphMethodException', code: 100 } });
  }
  const profile = profiles[url.searchParams.get('access_token') || ''];
  if (!profile) {
    return send(res, 400, { error: { message: 'Invalid OAuth access token.', type: 'OAuthException', code: 190 } });
  }
  const fields = (url.searchParams.get('fields') || 'id,name').split(',');
  const answer = {};
  for (const field of fields) {
    if (field === 'picture' && profile.picture) answer.picture = { data: { url: profile.picture } };
    else if (field !== 'picture' && profile[field] !== undefined) answer[field] = profile[field];
  }
  send(res, 200, answer);
}).listen(port, '127.0.0.1', () => console.log(`facebook-graph stand-in on http://127.0.0.1:${port}`));
