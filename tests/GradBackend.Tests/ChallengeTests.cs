/*
 * Drives the challenge endpoints over HTTP through Backend and checks both the JSON replies and
 * the stored rows. Each test empties the database and seeds the graduate of token "ada" with a
 * challenge and, for submissions, a started result. Later reads use a new RenmeRaEntities, so they
 * see what the server saved.
 */
using System;
using System.Linq;
using System.Net;
using GradBackend.Data;
using Xunit;

namespace GradBackend.Tests
{
    public class ChallengeTests
    {
        /// <summary>
        /// Empties the database and adds the graduate of the token "ada" with a challenge that has badges of the given requirements.
        /// </summary>
        private static Challenge AddChallenge(RenmeRaEntities db, params int[] requirements)
        {
            // FacebookId "1" is the user that the token "ada" signs in; ThinkerType 1 matches the
            // badges added below.
            db.Graduates.Add(new Graduate { FacebookId = "1", Firstname = "Ada", ThinkerType = 1 });
            var challenge = db.Challenges.Add(new Challenge { Name = "Challenge", ChallengeType = 1, Stage = 1 });
            // Saving here fills challenge.ChallengeId, which the badges below need.
            db.SaveChanges();
            // Distinct keeps one badge per requirement, since callers append 0 and 1 to lists that
            // may already hold them.
            foreach (var requirement in requirements.Distinct())
            {
                db.ChallengeBadges.Add(new ChallengeBadge { ChallengeId = challenge.ChallengeId, ThinkerType = 1, Name = "Badge " + requirement, Requirement = requirement });
            }

            db.SaveChanges();
            return challenge;
        }

        /// <summary>
        /// Adds a result of the graduate "ada" to the challenge, started the given minutes ago.
        /// </summary>
        private static ChallengeResult AddResult(RenmeRaEntities db, Challenge challenge, double minutesAgo)
        {
            // Back-dating ChallengeStarted sets how long the attempt has run when it is submitted;
            // Graduates.Single needs exactly one graduate, so call this before a second one is
            // added.
            var result = db.ChallengeResults.Add(new ChallengeResult
            {
                GraduateId = db.Graduates.Single().GraduateId,
                ChallengeId = challenge.ChallengeId,
                ChallengeStarted = DateTime.Now.AddMinutes(-minutesAgo)
            });
            db.SaveChanges();
            return result;
        }

        [Fact]
        public void Start_RecordsTheStartOnceAndRefusesAnUnknownChallenge()
        {
            var challenge = AddChallenge(Backend.Reset());

            var started = Backend.Read(Backend.Get("api/challenge/" + challenge.ChallengeId + "?token=ada"));
            // A second start must return the same result, not a new one.
            var again = Backend.Read(Backend.Get("api/challenge/" + challenge.ChallengeId + "?token=ada"));

            Assert.Equal("Ada", (string) started["Firstname"]);
            Assert.Equal((int) started["ChallengeResultId"], (int) again["ChallengeResultId"]);
            var result = new RenmeRaEntities().ChallengeResults.Single();
            Assert.InRange(result.ChallengeStarted, DateTime.Now.AddMinutes(-1), DateTime.Now);
            Assert.Null(result.ChallengeCompleted);
            // No challenge has this id, so a 404 with this reason phrase is expected.
            var unknown = Backend.Get("api/challenge/" + (challenge.ChallengeId + 1) + "?token=ada");
            Assert.Equal(HttpStatusCode.NotFound, unknown.StatusCode);
            Assert.Equal("Challenge not found", unknown.ReasonPhrase);
        }

        [Fact]
        public void Submit_RefusesAnUnknownKindOrAnotherGraduatesResult()
        {
            var db = Backend.Reset();
            // Bob is added after AddResult, because AddResult needs a single graduate.
            var result = AddResult(db, AddChallenge(db), 1);
            db.Graduates.Add(new Graduate { FacebookId = "2", Firstname = "Bob" });
            db.SaveChanges();

            // An unknown kind reaches the default branch of ChallengeController.Save and gives
            // 404.
            Assert.Equal(HttpStatusCode.NotFound, Backend.Post("api/challenge/chess", new { Token = "ada", result.ChallengeResultId, Answers = "1" }).StatusCode);
            // Bob has no result with this id, so Post finds none and answers 404.
            Assert.Equal(HttpStatusCode.NotFound, Backend.Post("api/challenge/coding", new { Token = "bob", result.ChallengeResultId, Answers = "1" }).StatusCode);
            Assert.Null(new RenmeRaEntities().ChallengeResults.Single().ChallengeCompleted);
        }

        /// <summary>
        /// Each row gives the kind, the minutes since the start, the answers, the expected points,
        /// how far below them the score may fall, and the requirements of the badges that must be
        /// granted.
        /// </summary>
        [Theory]
        [InlineData("coding", 2 * 1440 + 60, "x", 100, 0, "2")]
        [InlineData("moves", 1, "85", 415, 0, "90,1")]
        [InlineData("research", 3 * 1440 + 60, "x", 250, 0, "3")]
        [InlineData("time", 30.5, "12,40", 71, 0, "10,0")]
        [InlineData("binary", 3.5 * 60, "x", 100, 0, "3")]
        [InlineData("binary", 25.5 * 60, "x", 100, 0, "25")]
        [InlineData("patternpuzzle", 2 + 10 / 60.0, "1,2,3,4,5,6,7,8", 190, 3, "1")]
        [InlineData("patternpuzzle", 62 + 10 / 60.0, "1,2,3,4,5,6,7,8", 120, 0, "0")]
        [InlineData("patternmath", 4.5, "1,2,3,4,5", 160, 0, "1")]
        [InlineData("patternmath", 64.5, "1,2,3,4,5", 0, 0, "0")]
        [InlineData("thepath", 20.5, "x", 180, 0, "0")]
        [InlineData("thepath", 125.5, "x", 75, 0, "0")]
        [InlineData("javascriptninja", 2 * 1440 + 60, "x", 180, 0, "0")]
        [InlineData("quine", 5.5, "short", 195, 0, "1")]
        [InlineData("quine", 65.5, "short", 135, 0, "1")]
        [InlineData("vile", 12.5, "x", 18, 0, "0")]
        [InlineData("vile", 62.5, "x", 0, 0, "0")]
        [InlineData("circuit", 3.5, "x", 27, 0, "1")]
        [InlineData("circuit", 63.5, "x", 0, 0, "0")]
        public void Submit_ScoresEachKindByItsRuleAndGrantsItsBadge(string kind, double minutesAgo, string answers, int points, int lateSeconds, string requirements)
        {
            var db = Backend.Reset();
            var granted = requirements.Split(',').Select(int.Parse).ToArray();
            // Badges of requirement 0 and 1 are always added, so each row also shows which of them
            // must not be granted: "90,1" for moves expects 90 and 1 but not 0.
            var result = AddResult(db, AddChallenge(db, granted.Concat(new[] { 0, 1 }).ToArray()), minutesAgo);

            var saved = Backend.Read(Backend.Post("api/challenge/" + kind, new { Token = "ada", result.ChallengeResultId, Answers = answers }));

            // lateSeconds widens the range downward; for example, patternpuzzle at 2 minutes 10
            // seconds accepts 187 to 190.
            Assert.InRange((int) saved["Points"], points - lateSeconds, points);
            db = new RenmeRaEntities();
            Assert.NotNull(db.ChallengeResults.Single().ChallengeCompleted);
            Assert.Equal(granted.OrderBy(x => x), db.GraduateBadges.Select(x => x.ChallengeBadge.Requirement).OrderBy(x => x));
        }

        /// <summary>
        /// Backend's graph has post "liked" with 10 likes and message "Done!", "unliked" with 9
        /// likes, and no object "deleted". Only "liked" is expected to score, to replace the
        /// answers with its message and to complete the result.
        /// </summary>
        [Theory]
        [InlineData("liked", 200, "Done!", true)]
        [InlineData("unliked", 0, "unliked", false)]
        [InlineData("deleted", 0, null, false)]
        public void Submit_FacebookPostCompletesWithTenLikes(string postId, int points, string answers, bool completed)
        {
            var db = Backend.Reset();
            var result = AddResult(db, AddChallenge(db, 1), 60);

            var saved = Backend.Read(Backend.Post("api/challenge/facebook", new { Token = "ada", result.ChallengeResultId, Answers = postId }));

            Assert.Equal(points, (int) saved["Points"]);
            // The unliked post keeps its id as the answers, while the missing post leaves them
            // null.
            Assert.Equal(answers, (string) saved["Answers"]);
            var stored = new RenmeRaEntities().ChallengeResults.Single();
            Assert.Equal(answers, stored.Answers);
            Assert.Equal(completed, stored.ChallengeCompleted != null);
        }
    }
}
