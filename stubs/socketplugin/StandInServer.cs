// Stands in for the game's server: a plain in-process server behind socketplugin's calls. It
// answers through the listeners the client registered, on a worker thread as a network would, and
// keeps its timers on the engine's simulated clock (Time.realtimeSinceStartup, checked before each
// frame, when everything already due is delivered).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.StandIn;

namespace socketplugin {
    public static class StandInServer {
        // A search is paired with the stand-in opponent after this many seconds.
        const float searchSeconds = 5f;
        // A logged-in player hears from the server this often: the opponent's move during a match,
        // the ranking otherwise.
        const float tickSeconds = 10f;
        // A Countdown match ends this long after pairing: the client starts its timer at the latest
        // 4 s after the match scene starts, and the timer runs 180 s.
        const float countdownStartSeconds = 4f;
        const float countdownSeconds = 180f;
        const int rankingRows = 100;
        const int historyRows = 10;

        class Player {
            public string device, name, country;
            public int weapon, hat, winrate, winstreak;
            // Coins won in online matches: the ranking's order.
            public long score;
            public bool standIn, online;
            public Player rival;
            public seachmatchListener search;
            public byte searchMode;
            public float pairAt;
            public long stake;
            public Match match;
            public int matchScore;
            public double health;
            public float nextTick;
        }

        class Match {
            public byte type;
            public Player a, b;
            public long stake;
            public float endAt;
        }

        static readonly object gate = new object();
        static readonly List<Player> players = new List<Player>();
        static bool connected;
        static List<Action> outbox = new List<Action>();

        static StandInServer() {
            Engine.BeforeFrame += beforeFrame;
            Engine.Resetting += Reset;
        }

        internal static string settingHost() {
            string host = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
            return string.IsNullOrEmpty(host) ? "localhost" : host;
        }

        internal static int settingPort() {
            int port;
            return int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port) ? port : 7700;
        }

        /// <summary>
        /// Forgets every player, match, connection and pending message; the client gets back the
        /// address from the settings and loses the rankings it holds. Runs on each engine reset.
        /// </summary>
        public static void Reset() {
            lock (gate) {
                players.Clear();
                outbox.Clear();
                connected = false;
            }
            ShareNetWork.session.hostname = settingHost();
            ShareNetWork.session.port = settingPort();
            ShareNetWork.liranking = null;
            ShareNetWork.historyranking = null;
            ShareNetWork.timesmodenumberonline = 0;
            ShareNetWork.survalmodenumberonline = 0;
        }

        static bool isThisMachine(string host) {
            foreach (string name in new[] { "localhost", "127.0.0.1", "::1", Environment.MachineName }) {
                if (string.Equals(host, name, StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }

        static Messenger messenger { get { return ShareNetWork.session.itsMessenger; } }

        static void send(Action message) {
            outbox.Add(message);
        }

        static Player find(string device) {
            return players.FirstOrDefault(p => p.device == device);
        }

        static Player other(Match m, Player p) {
            return m.a == p ? m.b : m.a;
        }

        internal static void connect(string host, int port, connectListener l) {
            lock (gate) {
                // Nothing listens at any other address: no answer.
                if (!isThisMachine(host) || port != settingPort()) return;
                connected = true;
                send(() => l.doneconnect());
            }
        }

        internal static void login(loginListenner l, string device, string name, int weapon, int hat, int winrate, int winstreak, string country) {
            lock (gate) {
                if (!connected) return;
                Player p = find(device);
                if (p == null) {
                    p = new Player() { device = device };
                    players.Add(p);
                }
                p.name = name;
                p.country = country;
                p.weapon = weapon;
                p.hat = hat;
                p.winrate = winrate;
                p.winstreak = winstreak;
                p.online = true;
                p.nextTick = Time.realtimeSinceStartup + tickSeconds;
                int countdown = inMode(1), survival = inMode(0);
                send(() => {
                    ShareNetWork.timesmodenumberonline = countdown;
                    ShareNetWork.survalmodenumberonline = survival;
                    l.donelogin();
                });
                sendRanking();
            }
        }

        internal static void logout(string device) {
            lock (gate) {
                Player p = find(device);
                if (!connected || p == null) return;
                p.online = false;
                p.search = null;
                if (p.match != null) endMatch(p.match, other(p.match, p));
            }
        }

        internal static void joinMatch(seachmatchListener l, string device, byte matchType, int winrate, int winstreak, long coins, int weapon, int hat) {
            lock (gate) {
                Player p = find(device);
                if (!connected || p == null || !p.online) return;
                // A player who left a running match loses it.
                if (p.match != null) endMatch(p.match, other(p.match, p));
                p.winrate = winrate;
                p.winstreak = winstreak;
                p.weapon = weapon;
                p.hat = hat;
                p.stake = coins;
                p.search = l;
                p.searchMode = matchType;
                p.pairAt = Time.realtimeSinceStartup + searchSeconds;
            }
        }

        internal static void leaveMatch(string device, byte matchType) {
            lock (gate) {
                Player p = find(device);
                if (connected && p != null && p.search != null && p.searchMode == matchType) p.search = null;
            }
        }

        internal static void changeName(string newName, string device) {
            lock (gate) {
                Player p = find(device);
                if (connected && p != null) p.name = newName;
            }
        }

        internal static void putScore(string device, int score, byte idscore) {
            lock (gate) {
                Player p = inMatch(device);
                if (p != null) p.matchScore = score;
            }
        }

        internal static void usingItem(string device, byte item, double health) {
            lock (gate) {
                setHealth(inMatch(device), health);
            }
        }

        internal static void beHit(string device, byte idDamage, double health) {
            lock (gate) {
                setHealth(inMatch(device), health);
            }
        }

        internal static void chat(string device, string text) {
            lock (gate) {
                // The stand-in opponent answers with the same phrase or emoticon.
                if (inMatch(device) != null) send(() => { if (messenger.chat != null) messenger.chat.donechat(text); });
            }
        }

        /// <summary>
        /// The sender while it plays a match; otherwise null, after telling it there is no table.
        /// </summary>
        static Player inMatch(string device) {
            if (!connected) return null;
            Player p = find(device);
            if (p != null && p.match != null) return p;
            send(() => { if (messenger.unavailable != null) messenger.unavailable.doneunavailable(); });
            return null;
        }

        static void setHealth(Player p, double health) {
            if (p == null) return;
            p.health = health;
            // A Survival match ends when a side's health reaches 0.
            if (p.match.type == 0 && health <= 0) endMatch(p.match, other(p.match, p));
        }

        static int inMode(byte mode) {
            return players.Count(p => (p.search != null && p.searchMode == mode) || (p.match != null && p.match.type == mode));
        }

        static void sendRanking() {
            List<Ranking> rows = players.OrderByDescending(p => p.score).Take(rankingRows).Select((p, i) => new Ranking() { i = i, name = p.name, countrycode = p.country, score = p.score }).ToList();
            // The server keeps no earlier day: yesterday's top is today's.
            Ranking[] history = rows.Take(historyRows).Select(r => new Ranking() { i = r.i, name = r.name, countrycode = r.countrycode, score = r.score }).ToArray();
            int countdown = inMode(1), survival = inMode(0);
            send(() => {
                ShareNetWork.liranking = rows;
                ShareNetWork.historyranking = history;
                ShareNetWork.timesmodenumberonline = countdown;
                ShareNetWork.survalmodenumberonline = survival;
                if (messenger.rank != null) messenger.rank.doneranking();
            });
        }

        static void pair(Player p, float now) {
            Player r = p.rival;
            if (r == null) {
                r = p.rival = new Player() { device = p.device + "#2", standIn = true, online = true };
                players.Add(r);
            }
            r.name = p.name + "_2";
            r.country = p.country;
            r.weapon = p.weapon;
            r.hat = p.hat;
            r.winrate = p.winrate;
            r.winstreak = p.winstreak;
            Match m = new Match() { type = p.searchMode, a = p, b = r, stake = p.stake, endAt = now + countdownStartSeconds + countdownSeconds };
            p.match = r.match = m;
            p.matchScore = r.matchScore = 0;
            p.health = r.health = 1;
            p.nextTick = now + tickSeconds;
            seachmatchListener l = p.search;
            p.search = null;
            string country = r.country, name = r.name;
            int weapon = r.weapon, hat = r.hat, winrate = r.winrate, winstreak = r.winstreak;
            send(() => l.doneseachmatch(country, name, weapon, hat, winrate, winstreak, 0));
        }

        /// <summary>
        /// Every tick the stand-in opponent kills one (score +1); in Survival it also takes a hit
        /// (health -0.1), so it falls after 100 s.
        /// </summary>
        static void rivalMoves(Player p) {
            Match m = p.match;
            Player r = other(m, p);
            r.matchScore++;
            int score = r.matchScore;
            send(() => { if (messenger.score != null) messenger.score.donegetscore(score, 0); });
            if (m.type != 0) return;
            r.health = Math.Round(r.health - 0.1, 1);
            double health = r.health;
            send(() => { if (messenger.behit != null) messenger.behit.donebehit(health, 0); });
            if (health <= 0) endMatch(m, p);
        }

        /// <summary>
        /// Tells each side its own score first; a null winner is a draw. The winner's ranking score
        /// gains the stake.
        /// </summary>
        static void endMatch(Match m, Player winner) {
            m.a.match = null;
            m.b.match = null;
            foreach (Player s in new[] { m.a, m.b }) {
                if (s.standIn || !s.online) continue;
                int own = s.matchScore, theirs = other(m, s).matchScore;
                string winnerDevice = winner == null ? null : winner.device;
                send(() => {
                    gameoverListener l = messenger.gameover;
                    if (l == null) return;
                    if (winnerDevice == null) l.donedraw(own, theirs);
                    else l.donewinlose(winnerDevice, own, theirs);
                });
            }
            if (winner != null) winner.score += m.stake;
            if (m.a.online) sendRanking();
        }

        static void tick(float now) {
            foreach (Player p in players.ToArray()) {
                if (p.standIn || !p.online) continue;
                if (p.search != null && now >= p.pairAt) pair(p, now);
                if (now >= p.nextTick) {
                    p.nextTick += tickSeconds;
                    if (p.match != null) rivalMoves(p);
                    else sendRanking();
                }
                if (p.match != null && p.match.type == 1 && now >= p.match.endAt) {
                    Match m = p.match;
                    endMatch(m, m.a.matchScore > m.b.matchScore ? m.a : m.b.matchScore > m.a.matchScore ? m.b : null);
                }
            }
        }

        /// <summary>
        /// Runs the timers due, then delivers every pending message on a worker thread and waits
        /// for it (up to 2 s), so each frame starts with what is already due delivered.
        /// </summary>
        static void beforeFrame() {
            DateTime until = DateTime.UtcNow.AddSeconds(2);
            lock (gate) {
                if (!connected) return;
                tick(Time.realtimeSinceStartup);
            }
            while (DateTime.UtcNow < until) {
                List<Action> batch;
                lock (gate) {
                    batch = outbox;
                    outbox = new List<Action>();
                }
                if (batch.Count == 0) return;
                TimeSpan left = until - DateTime.UtcNow;
                Task.Run(() => {
                    foreach (Action message in batch) {
                        // A listener's exception is logged, as on Unity's network threads, and the
                        // next message still goes out.
                        try { message(); } catch (Exception e) { Debug.LogException(e); }
                    }
                }).Wait(left > TimeSpan.Zero ? left : TimeSpan.Zero);
            }
        }
    }
}
