// Tests: two running copies of the game (host processes, each with its own Facebook user and saves) meet over the
// Photon stand-in's relay on a free loopback port: lobby, versus stage, a sent enemy, the hearts, the end.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Xunit;

namespace Game.Tests
{
	public class MultiTests
	{
		// One copy fed on stdin. Shown() is its last complete `show` (the one another `show` has followed).
		class Copy : IDisposable
		{
			readonly Process p;
			readonly StringBuilder said = new StringBuilder("\n");
			int shows;

			public Copy(string folder, string user, int port)
			{
				var si = new ProcessStartInfo("dotnet", "\"" + typeof(Host.HostGame).Assembly.Location + "\"") {
					RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = folder };
				si.Environment["PHOTON_PORT"] = port.ToString();
				si.Environment["FB_USER"] = user;
				si.Environment["UNITY_PREFS"] = Path.Combine(folder, user + ".prefs");
				si.Environment["GAME_SERVER_DATA"] = Path.Combine(folder, user + ".json");
				p = Process.Start(si);
				p.StandardInput.AutoFlush = true;
				DataReceivedEventHandler keep = (s, e) => { lock (said) { if (e.Data == null) return; if (e.Data.StartsWith("scene ")) shows++; said.Append(e.Data).Append('\n'); } };
				p.OutputDataReceived += keep;
				p.ErrorDataReceived += keep;
				p.BeginOutputReadLine();
				p.BeginErrorReadLine();
			}

			public void Send(params string[] lines) { foreach (var l in lines) p.StandardInput.WriteLine(l); }
			public int Shows { get { lock (said) return shows; } }

			public string Shown()
			{
				lock (said) {
					var s = said.ToString();
					int last = s.LastIndexOf("\nscene "), prev = last > 0 ? s.LastIndexOf("\nscene ", last - 1) : -1;
					return prev < 0 ? "" : s.Substring(prev, last - prev);
				}
			}

			public void Dispose() { try { p.Kill(true); } catch (InvalidOperationException) { } p.Dispose(); }
		}

		// Both copies play half a second and show, until cond holds on their last screens (at most 90 s).
		static void Both(Copy a, Copy b, string what, Func<string, string, bool> cond)
		{
			for (var end = DateTime.UtcNow.AddSeconds(90); DateTime.UtcNow < end; ) {
				int na = a.Shows, nb = b.Shows;
				a.Send("wait 0.5", "show");
				b.Send("wait 0.5", "show");
				while ((a.Shows == na || b.Shows == nb) && DateTime.UtcNow < end) Thread.Sleep(10);
				if (cond(a.Shown(), b.Shown())) return;
			}
			Assert.Fail("no " + what + "\n--- first copy:" + a.Shown() + "\n--- second copy:" + b.Shown());
		}

		static int Count(string screen, string path) { return screen.Split('\n').Count(l => l.Contains(path)); }

		// The x of the rightmost hero on a screen: Lan's (Minh's stays at -3).
		static float RightHeroX(string screen)
		{
			return screen.Split('\n').Where(l => l.Contains("HeroMulti(Clone): Player at "))
				.Select(l => float.Parse(l.Substring(l.IndexOf(" at ") + 4).Split(',')[0], CultureInfo.InvariantCulture)).DefaultIfEmpty(float.MinValue).Max();
		}

		[Fact]
		public void TwoCopiesPlayAMatchFromTheLobbyToTheEnd()
		{
			var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"))).FullName;
			var free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			using (var a = new Copy(folder, "100001", port))
			using (var b = new Copy(folder, "100002", port)) {
				// Minh logs in from the home screen and opens a room; Lan logs in and joins it from her friends list.
				a.Send("wait 3", "tap BtMulti", "tap BtLogin");
				Both(a, b, "lobby", (x, y) => x.Contains("scene Multi ") && x.Contains("Status: text \"Online\""));
				a.Send("tap BtCreate");
				Both(a, b, "room", (x, y) => x.Contains("Waiting for a player"));
				b.Send("tap BtMulti", "tap BtLogin", "tap BtFriends");
				Both(a, b, "friend in a room", (x, y) => y.Contains("Name: text \"Minh\"") && y.Contains("Status: text \"In room\"") && y.Contains("BtJoin: sprite"));
				b.Send("tap BtJoin");

				// Both reach the versus stage; both heroes and the waves appear on each side.
				Both(a, b, "waves on both", (x, y) => new[] { x, y }.All(s => s.Contains("scene Multi1 ") && Count(s, "HeroMulti(Clone): Player at") == 2 && s.Contains("enemy at")));

				// An enemy sent by Minh: its icon and the opponent's chat line on her side, the warning and the enemy on Lan's.
				a.Send("tap PunNetwork SendEnemy BAT");
				bool icon = false, chat = false, warning = false, bat = false;
				Both(a, b, "sent enemy", (x, y) => (icon |= x.Contains("SentEnemies/BugIcon(Clone): sprite bat")) & (chat |= x.Contains("OpponentChat/Text: label"))
					& (warning |= y.Contains("Warning: label \"WARNING!\"")) & (bat |= y.Contains("Enemy/BAT: enemy at")));

				// Lan stands at x 3, between two columns of a row of bullets (2.6 and 3.8), so rows would miss her and the waves,
				// which fell both heroes at about the same time, would end the match, at times on both sides (no victory then).
				// She steps right, under the column at 3.8.
				Both(a, b, "Lan under a column", (x, y) => {
					if (RightHeroX(y) >= 3.5f) return true;
					b.Send("keydown RightArrow", "frames 2", "keyup RightArrow");
					return false;
				});
				// Minh's screen follows her: the owner of a hero sends its transform about ten times a second.
				Both(a, b, "Lan's step on Minh's screen", (x, y) => RightHeroX(x) >= 3.5f && Math.Abs(RightHeroX(x) - RightHeroX(y)) < .4f);

				// Rows of bullets sent by Minh hit Lan: each side shows the other's hearts as they fall; one falls, the other wins.
				bool followed = false;
				int step = 0;
				Both(a, b, "the end", (x, y) => {
					if (step++ % 2 == 0) a.Send("tap PunNetwork SendEnemy ITEM_BULLET");
					foreach (var s in new[] { new[] { x, y }, new[] { y, x } }) {
						int own = Count(s[0], "InGame/Hearts/Heart");
						followed |= own > 0 && own < 3 && Count(s[1], "OpponentHearts/Heart") == own;
					}
					return followed && (x.Contains("GameOver/Reason") && y.Contains("Victory/Win: sprite win") || y.Contains("GameOver/Reason") && x.Contains("Victory/Win: sprite win"));
				});
			}
		}
	}
}
