// Stand-in of the game's online server: socket.io on 127.0.0.1, path /1943/, players and scores
// kept in memory. Usage: node server.js [port] (default 9943; 0 picks a free port).
const http = require('http');
const crypto = require('crypto');
const { Server } = require('socket.io');
const parser = require('socket.io-parser');
const JSONbig = require('json-bigint')({ useNativeBigInt: true });

// levelValue packs 18 digits, past a JS number's exact range: big integers stay exact as BigInt.
class Decoder extends parser.Decoder {
  tryParse(str) {
    try { return JSONbig.parse(str); } catch (e) { try { return JSON.parse(str); } catch (e2) { return false; } }
  }
}
class Encoder extends parser.Encoder {
  constructor() { super((k, v) => (typeof v === 'bigint' ? '\u0000' + v : v)); }
  encode(obj) { return super.encode(obj).map(s => (typeof s === 'string' ? s.replace(/"\\u0000(-?\d+)"/g, '$1') : s)); }
}

const DEFAULT_COUNTRY = 'us';
const players = new Map(); // token -> player record (the client's Player fields)
const friends = new Map(); // token -> facebook ids of that player's friends
let lastCode = 100000;

const ok = extra => Object.assign({ status: 0, message: 'Success' }, extra);
const cmp = (a, b) => (a > b) - (a < b);

function newPlayer() {
  const now = Date.now();
  return {
    code: String(++lastCode), name: '', country: DEFAULT_COUNTRY, facebookId: '', avatar: '',
    gold: 0, diamond: 0, levelValue: 0, ranking: 1, endless: 0, data: '{}', score: 0,
    win: 0, lose: 0, exp: 0, medal: 0, status: 0, createDate: now, lastUpdate: now, offline: false,
  };
}

// Types 3/4/5 rank the campaign (score, then levelValue), 6/7/8 the endless score; type % 3 picks
// world, country or friends.
function leaderboard(token, type) {
  const me = players.get(token);
  const scope = type % 3;
  const ids = friends.get(token) || [];
  const key = type >= 6 ? p => [p.endless, 0] : p => [p.score, p.levelValue];
  const list = [...players.values()]
    .filter(p => scope === 0 || (scope === 1 ? p.country === me.country : p === me || ids.includes(p.facebookId)))
    .sort((a, b) => cmp(key(b)[0], key(a)[0]) || cmp(key(b)[1], key(a)[1]));
  const topRanking = list.map((p, i) => Object.assign({}, p, { ranking: i + 1 }));
  return { type, player: topRanking[list.indexOf(me)], topRanking };
}

const server = http.createServer();
const io = new Server(server, { path: '/1943/', serveClient: false, parser: { Encoder, Decoder } });

io.on('connection', socket => {
  let token = null;
  const answer = (event, body) => socket.emit(event, body);
  // Requests other than get_token, validate_token and ping_ need a validated token.
  const signed = handler => (data = {}) => { if (players.has(token)) handler(players.get(token), data); };

  socket.on('ping_', () => answer('pong_', ok()));
  socket.on('get_token', () => {
    token = crypto.randomBytes(16).toString('hex');
    const p = newPlayer();
    players.set(token, p);
    answer('get_token', ok({ token, code: p.code }));
  });
  socket.on('validate_token', (data = {}) => {
    const p = players.get(data.token);
    if (p && p.code === data.code) {
      token = data.token;
      answer('validate_token', ok());
    } else {
      answer('validate_token', { status: 2, message: 'Invalid token' });
    }
  });
  socket.on('update_player', signed((p, data) => {
    const sent = data.player || {};
    for (const k of Object.keys(p)) {
      if (k in sent && !['code', 'ranking', 'createDate', 'lastUpdate'].includes(k) && sent[k] !== null) p[k] = sent[k];
    }
    if (!p.country) p.country = DEFAULT_COUNTRY;
    p.lastUpdate = Date.now();
    answer('update_player', ok({ player: p }));
  }));
  socket.on('local_level_value', signed((p, data) => {
    p.levelValue = data.levelValue;
    p.score = data.score;
    answer('local_level_value', ok({ levelValue: p.levelValue }));
  }));
  socket.on('endless_score', signed((p, data) => {
    p.endless = data.score;
    answer('endless_score', ok({ score: p.endless }));
  }));
  socket.on('leaderboard', signed((p, data) => answer('leaderboard', ok({ leaderboard: leaderboard(token, data.type) }))));
  socket.on('facebook_connect', signed((p, data) => {
    // A Facebook id already linked to another player answers that player and its token.
    const before = [...players.entries()].find(([t, o]) => o !== p && o.facebookId && o.facebookId === data.facebookId);
    if (before) {
      answer('facebook_connect', { status: 2, message: 'Connected before', token: before[0], player: before[1] });
      return;
    }
    p.facebookId = data.facebookId;
    p.name = data.name;
    answer('facebook_connect', ok({ token, player: p }));
  }));
  socket.on('facebook_friends', signed((p, data) => {
    friends.set(token, JSON.parse(data.facebookIds || '[]'));
    answer('facebook_friends', ok());
  }));
});

const port = process.argv[2] === undefined ? 9943 : Number(process.argv[2]);
server.listen(port, '127.0.0.1', () => {
  console.log(`game server stand-in listening on http://127.0.0.1:${server.address().port}/1943/`);
});
