using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;
using Host;
using Xunit;
using static Game.Tests.WorldTests;

namespace Game.Tests
{
    // The analytics events as they reach the backend stand-in's stat.logger.
    public class AnalyticsTests
    {
        private string _log;

        // The log CI's backend writes to (BACKEND_LOG); without one, a backend (built beside the tests)
        // started here on port 5055, for this test only.
        private Process StartBackend()
        {
            _log = Environment.GetEnvironmentVariable("BACKEND_LOG");
            if (!string.IsNullOrEmpty(_log)) return null;
            _log = Path.Combine(Path.GetTempPath(), "gt-backend-" + Guid.NewGuid().ToString("N") + ".log");
            File.WriteAllText(_log, string.Empty);
            var dll = Path.Combine(AppContext.BaseDirectory, "Backend.dll");
            var backend = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" 5055") { RedirectStandardOutput = true, RedirectStandardError = true });
            backend.OutputDataReceived += (s, e) => { if (e.Data != null) File.AppendAllText(_log, e.Data + "\n"); };
            backend.BeginOutputReadLine();
            // Its first line says it listens.
            backend.StandardError.ReadLine();
            return backend;
        }

        // The events of this play (its platform id) of the given kind that reached the backend,
        // waiting up to tries tenths of a second for one to arrive.
        private JsonElement[] Events(string kind, string platformId, int tries = 50)
        {
            var found = new JsonElement[0];
            for (var i = 0; i < tries && found.Length == 0; i++)
            {
                Thread.Sleep(100);
                found = File.ReadAllLines(_log).Where(l => l.StartsWith("{") && l.Contains(platformId))
                    .Select(l => JsonDocument.Parse(l).RootElement).Where(e => e.TryGetProperty(kind, out _))
                    .Select(e => e.GetProperty(kind)[0]).ToArray();
            }
            return found;
        }

        [Fact]
        public void ASessionTempGoesEachMinuteAndThePreviousSessionAfterAPauseOverFiveMinutes()
        {
            var backend = StartBackend();
            try
            {
                World();
                var user = AuthenticationManager.Instance.UserData;
                user.platformId = Guid.NewGuid().ToString("N");
                // As restored from a session saved an hour ago; the closed hour is no part of this one.
                user.pauseEnterStamp -= 60 * 60 * 1000;
                // Ten times the speed, so the minute passes in fewer frames.
                UnityEngine.Time.timeScale = 10f;
                Play.Run("wait 59");
                Assert.Empty(Events("session_temp", user.platformId, 5));
                Play.Run("wait 1.1");
                var temp = Events("session_temp", user.platformId).Single();
                Assert.Equal(0, temp.GetProperty("session_id").GetInt32());
                Assert.True(temp.GetProperty("duration").GetInt64() < 60 * 60 * 1000);

                // A short pause keeps the session; one over five minutes sends the saved one.
                Play.Run("pause", "resume", "pause");
                Assert.Contains(user.platformId, File.ReadAllText(Path.Combine(Play.DataDir, "_analyticsBeta.data")));
                user.pauseEnterStamp -= 6 * 60 * 1000;
                Play.Run("resume");
                var session = Events("sessions", user.platformId).Single();
                Assert.Equal(0, session.GetProperty("session_id").GetInt32());
                Assert.Equal(user.duration, session.GetProperty("duration").GetInt64());
                Assert.Equal(1u, user.sessionId);
            }
            finally
            {
                if (backend != null)
                {
                    backend.Kill();
                    backend.WaitForExit();
                    File.Delete(_log);
                }
            }
        }
    }
}
