/*
 * Checks the web clients against a local HTTP listener, the game's own listener, and small
 * helpers: the two-key dictionary, the task-to-enumerator conversion, the background-thread
 * awaiter, the array converter and the money format. Async calls are driven by Pump, which steps
 * engine frames while it waits so that continuations resumed on the frame loop can run. The star
 * record tests go through the Host game and its fake server, and Saves counts the save requests
 * there. The remaining tests cover parsing tab-separated text and web answers, and the results for
 * wrong use and for failed requests.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using FlexFramework.Excel;
using Host;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using Zensator.DreamBoardGame;
using Zensator.Network;

namespace Tests
{
    /// <summary>
    /// The web client and listener, the utilities and the star records, and the rules they rest on.
    /// </summary>
    public class WebAndUtilityTests
    {
        /// <summary>
        /// Shape of both bodies and answers. The listener always answers with Value 5 and the tests
        /// send 7, so the two cannot be confused.
        /// </summary>
        public class Payload
        {
            public int Value;
        }

        /// <summary>
        /// Short aliases that keep the method lists below readable.
        /// </summary>
        private const eWebRequestMethod Get = eWebRequestMethod.Get, Post = eWebRequestMethod.Post, Put = eWebRequestMethod.Put,
            Patch = eWebRequestMethod.Patch, Delete = eWebRequestMethod.Delete;

        // Steps frames (awaits may resume on the loop's context) until the task is done.
        private static T Pump<T>(Task<T> task)
        {
            // Gives up after ten seconds, so a task that never ends fails the assert below instead
            // of blocking the test run.
            var clock = Stopwatch.StartNew();
            while (!task.IsCompleted && clock.Elapsed.TotalSeconds < 10)
            {
                Engine.Step();
                Thread.Sleep(5);
            }
            Assert.True(task.IsCompleted);
            return task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// Counts the fake server's save requests; comparing the count before and after a call
        /// shows whether that call saved.
        /// </summary>
        private static int Saves => Game.Server.Received.Count(r => r.StartsWith("game/prog/detail/save "));

        [Fact]
        public void Web_BuildsUrlsSendsEachMethodAndTheListenerAnswers()
        {
            // MakeUrl joins the base and the method with a slash and turns trailing name/value
            // pairs into a query string.
            Assert.Equal("b/m", JWebBase.MakeUrl("b", "m"));
            Assert.Equal("b/m?a=1&c=2", JWebBase.MakeUrl("b", "m", "a", "1", "c", "2"));

            int port = Game.FreePort();
            var seen = new ConcurrentQueue<string>();
            var server = new HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            // Each request is logged as method, raw URL, decoded query pairs and body. It is
            // answered with a JSON array of the method name and a Payload of 5. Closing the
            // listener makes GetContext throw, which ends the loop.
            Task.Run(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx;
                    try
                    {
                        ctx = server.GetContext();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    var query = ctx.Request.QueryString;
                    string pairs = string.Concat(query.AllKeys.Select(k => $"{k}={query[k]} "));
                    seen.Enqueue($"{ctx.Request.HttpMethod} {ctx.Request.RawUrl} {pairs}{body}");
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new object[] { ctx.Request.HttpMethod, new Payload { Value = 5 } }));
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
            });
            try
            {
                Engine.Reset();
                Engine.Step();
                JWebBase.BaseUrl = $"http://127.0.0.1:{port}/api";
                var expected = new List<string>();
                // GET and DELETE carry their arguments in the query. In the answer, the first
                // element becomes the result and the second is parsed as the Payload.
                foreach (var m in new[] { Get, Delete })
                {
                    string name = m.ToString().ToUpperInvariant();
                    Assert.Equal(name, Pump(JWebRequest.SendWebMessage(m, "items", "id", "3", "name", "Seoul")));
                    var (result, data) = Pump(JWebRequest.SendWebMessage<Payload>(m, "items", "id", "3"));
                    Assert.Equal(name, result);
                    Assert.Equal(5, data.Value);
                    expected.Add($"{name} /api/items?id=3&name=Seoul id=3 name=Seoul ");
                    expected.Add($"{name} /api/items?id=3 id=3 ");
                }
                // POST, PUT and PATCH send the object as a JSON body with no query. Each is sent
                // once untyped and once typed, which is why it is logged twice.
                foreach (var m in new[] { Post, Put, Patch })
                {
                    string name = m.ToString().ToUpperInvariant();
                    Assert.Equal(name, Pump(JWebRequest.SendWebMessage(m, "items", new Payload { Value = 7 })));
                    var (result, data) = Pump(JWebRequest.SendWebMessage<Payload>(m, "items", new Payload { Value = 7 }));
                    Assert.Equal(name, result);
                    Assert.Equal(5, data.Value);
                    expected.AddRange(Enumerable.Repeat(name + " /api/items {\"Value\":7}", 2));
                }

                // The text calls return the raw answer without parsing it.
                Assert.Equal("[\"GET\",{\"Value\":5}]", Pump(JUnityWebRequest.SendWebMessageText(Get, "items", "id", "3")));
                Assert.Equal("[\"POST\",{\"Value\":5}]", Pump(JUnityWebRequest.SendWebMessageText(Post, "items")));
                expected.Add("GET /api/items?id=3 id=3 ");
                expected.Add("POST /api/items ");
                // The comparison is in order, so the log must match the sends one for one.
                Assert.Equal(expected, seen);
            }
            finally
            {
                server.Close();
            }

            int listenerPort = Game.FreePort();
            // The game's listener answers both GET and POST with status 200 and the body OK.
            Assert.True(new JWebListener().StartHttpListener(listenerPort));
            using (var client = new HttpClient())
            {
                string url = $"http://127.0.0.1:{listenerPort}/";
                foreach (var answer in new[] { Pump(client.GetAsync(url)), Pump(client.PostAsync(url, new StringContent("x=1"))) })
                {
                    Assert.Equal(HttpStatusCode.OK, answer.StatusCode);
                    Assert.Equal("OK", Pump(answer.Content.ReadAsStringAsync()));
                }
            }
        }

        [Fact]
        public void Utilities_DoWhatTheirDocsSay()
        {
            var dict = new MultiKeyDictionary<string, int, string>();
            // Indexing a missing first key creates its inner map, so reading dict["b"] adds "b" to
            // Keys, while ContainsKey for "z" does not add anything.
            dict["a"][1] = "x";
            Assert.True(dict.ContainsKey("a", 1));
            Assert.False(dict.ContainsKey("a", 2));
            Assert.Empty(dict["b"]);
            Assert.False(dict.ContainsKey("z", 1));
            Assert.Equal(new[] { "a", "b" }, dict.Keys.OrderBy(k => k));

            var source = new TaskCompletionSource<string>();
            // While the task is pending the enumerator yields null; it then yields the result once
            // and stops.
            var frames = source.Task.AsIEnumerator();
            Assert.True(frames.MoveNext());
            Assert.Null(frames.Current);
            source.SetResult("done");
            Assert.True(frames.MoveNext());
            Assert.Equal("done", frames.Current);
            Assert.False(frames.MoveNext());

            bool before = true, after = false;
            // The code starts on a plain thread outside the pool, and awaiting
            // WaitForBackgroundThread moves the rest of the method onto a pool thread.
            var thread = new Thread(() =>
            {
                Func<Task> run = async () =>
                {
                    before = Thread.CurrentThread.IsThreadPoolThread;
                    // When the empty task ends before it is awaited, the code goes on where it was: retried.
                    for (int i = 0; i < 3 && !after; i++)
                    {
                        await new WaitForBackgroundThread();
                        after = Thread.CurrentThread.IsThreadPoolThread;
                    }
                };
                run().Wait();
            });
            thread.Start();
            Assert.True(thread.Join(5000));
            Assert.False(before);
            Assert.True(after);

            // Elements are split on #. ToKoreaMoney groups by thousands with commas and keeps the
            // minus sign; with true it prefixes a backslash and a space.
            Assert.Equal(new[] { 1, 2, 3 }, new ArrayConverter<int>().Convert("1#2#3"));
            Assert.Equal("1,234,567", 1234567.ToKoreaMoney());
            Assert.Equal("\\ 1,234", 1234.ToKoreaMoney(true));
            Assert.Equal("-123,456", (-123456).ToKoreaMoney());
        }

        [Fact]
        public void StarRecords_AreSavedReadAndLitInTheStageSelectPopup()
        {
            Game.Start();
            NetworkManager.uuid = "star1";
            // Two stars on stage index 0, 0, 2 is a new record, so it is saved under uuid star1.
            StarDataManager.Instance.CheckNewRecord(0, 0, 2, 2);
            Game.Settle();
            Assert.Contains("game/prog/detail/save star1", Game.Server.Received);

            // A new launch logs in and reads the record back, as typed: the wait lets the answers in.
            Game.Start("http://localhost/?uuid=star1");
            Assert.True(Commands.Click("Play"));
            Assert.True(Commands.Execute("wait 2"));
            Assert.True(Commands.Click("StageSelect"));
            Assert.Equal(2, StarDataManager.Instance.StarDatas[0, 0, 2]);
            // The stored 2 for that level lights the first two of stars 6 to 8 and leaves the
            // third dark.
            var stars = UnityEngine.Object.FindObjectOfType<StarActiveManager>().LevelStars;
            Assert.True(stars[6].activeSelf);
            Assert.True(stars[7].activeSelf);
            Assert.False(stars[8].activeSelf);
        }

        [Fact]
        public void ConvertFromTextAsset_TakesEnumNamesAndNumbers_AndNullWithoutRows()
        {
            // The text is tab-separated with a header row. Enum columns take either a name or a
            // number, so Type 1 and Rank 0 parse to Estate and Low.
            var rows = FbBase.ConvertFromTextAsset<FbDataInfo_Estate>(new TextAsset(
                "Idx\tName\tType\tRank\tBuy\tRoyaltie\n1\tA\tEstate\tHigh\t100\t10\n2\tB\t1\t0\t200\t20"));
            Assert.Equal(new[] { eBoardNodeType.Estate, eBoardNodeType.Estate }, rows.Select(r => r.Type));
            Assert.Equal(new[] { eEstateRank.High, eEstateRank.Low }, rows.Select(r => r.Rank));
            Assert.Equal(new[] { 100, 200 }, rows.Select(r => r.Buy));
            // A header with no data rows gives null rather than an empty result.
            Assert.Null(FbBase.ConvertFromTextAsset<FbDataInfo_Estate>(new TextAsset("Idx\tName")));
        }

        [Fact]
        public void AsIEnumerator_RethrowsAFaultedTasksException()
        {
            var fault = new InvalidOperationException("bad");
            // Both the plain and the typed enumerator throw, on their first MoveNext, an
            // AggregateException holding exactly the original exception.
            var plain = ((Task)Task.FromException(fault)).AsIEnumerator();
            var typed = Task.FromException<string>(fault).AsIEnumerator();
            foreach (var thrown in new[] { Record.Exception(() => plain.MoveNext()), Record.Exception(() => typed.MoveNext()) })
            {
                var aggregate = Assert.IsType<AggregateException>(thrown);
                Assert.Same(fault, Assert.Single(aggregate.InnerExceptions));
            }
        }

        [Fact]
        public void ArrayConverter_GivesNullForEmptyInput()
        {
            Assert.Null(new ArrayConverter<int>().Convert(""));
        }

        [Fact]
        public void ParseWebResponse_BadAnswerGivesTheErrorAndShortAnswerNoData()
        {
            var error = Assert.ThrowsAny<JsonException>(() => JsonConvert.DeserializeObject<object[]>("oops"));
            // An answer that is not JSON gives the deserializer's own error message as the result.
            // A one-element array gives that element with no data.
            Assert.Equal((error.Message, (Payload)null), JWebBase.ParseWebResponse<Payload>("oops"));
            Assert.Equal(("OK", (Payload)null), JWebBase.ParseWebResponse<Payload>("[\"OK\"]"));
        }

        [Fact]
        public void SendWebMessage_SaysWrongUseForAMethodTheCallDoesNotTake()
        {
            // GET and DELETE take query arguments while POST, PUT and PATCH take a body, so a call
            // of the other kind returns WrongUse.
            JWebBase.BaseUrl = "http://127.0.0.1:1/api";
            Assert.Equal("WrongUse", Pump(JWebRequest.SendWebMessage(Post, "items")));
            Assert.Equal("WrongUse", Pump(JWebRequest.SendWebMessage(Get, "items", new Payload())));
            Assert.Equal(("WrongUse", (Payload)null), Pump(JWebRequest.SendWebMessage<Payload>(Patch, "items")));
            Assert.Equal(("WrongUse", (Payload)null), Pump(JWebRequest.SendWebMessage<Payload>(Delete, "items", new Payload())));
            // Nothing listens there: the failed request gives no result.
            Assert.Null(Pump(JUnityWebRequest.SendWebMessage(Get, "items")));
        }

        [Fact]
        public void CheckNewRecord_KeepsOnlyAHigherStarCount()
        {
            Game.Start();
            NetworkManager.uuid = "star2";
            // The existing record and the new one are both 2; an equal count is not higher, so
            // neither the record nor the save count changes.
            StarDataManager.Instance.StarDatas[0, 0, 1] = 2;
            int saves = Saves;
            StarDataManager.Instance.CheckNewRecord(0, 0, 1, 2);
            Game.Settle();
            Assert.Equal(2, StarDataManager.Instance.StarDatas[0, 0, 1]);
            Assert.Equal(saves, Saves);
        }
    }
}
