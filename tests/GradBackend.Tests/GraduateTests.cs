/*
 * Checks the graduate endpoints over HTTP: the dashboard a seeded graduate sees, the saving of a
 * thinker type together with its badge, and the 404 for a signed-in user who has no graduate row.
 * Expected totals combine result points with badge points.
 */
using System.Linq;
using System.Net;
using GradBackend.Data;
using Xunit;

namespace GradBackend.Tests
{
    public class GraduateTests
    {
        [Fact]
        public void Dashboard_ShowsChallengesPointsPlaceAndTopGraduates()
        {
            var db = Backend.Reset();
            var ada = db.Graduates.Add(new Graduate { FacebookId = "1", Firstname = "Ada", Surname = "Lovelace", ThinkerType = 1 });
            var bob = db.Graduates.Add(new Graduate { FacebookId = "2", Firstname = "Bob", Surname = "Moog", ThinkerType = 1 });
            var first = db.Challenges.Add(new Challenge { Name = "First", ChallengeType = 1, Stage = 1, MaxPossiblePoints = 100 });
            var second = db.Challenges.Add(new Challenge { Name = "Second", ChallengeType = 1, Stage = 2, MaxPossiblePoints = 200 });
            db.Challenges.Add(new Challenge { Name = "Third", ChallengeType = 1, Stage = 3, MaxPossiblePoints = 300 });
            // Ada's thinker type is 1, so this type 2 challenge must be left out of her challenge
            // list.
            db.Challenges.Add(new Challenge { Name = "Other type", ChallengeType = 2, Stage = 1, MaxPossiblePoints = 100 });
            // Saving first fills first.ChallengeId and the graduate ids used below.
            db.SaveChanges();
            var badge = db.ChallengeBadges.Add(new ChallengeBadge { ChallengeId = first.ChallengeId, ThinkerType = 1, Name = "Quick One", Points = 50, Stage = 1, Requirement = 1 });
            db.ChallengeResults.Add(new ChallengeResult { GraduateId = ada.GraduateId, ChallengeId = first.ChallengeId, ChallengeStarted = System.DateTime.Now, ChallengeCompleted = System.DateTime.Now, Points = 100 });
            db.ChallengeResults.Add(new ChallengeResult { GraduateId = ada.GraduateId, ChallengeId = second.ChallengeId, ChallengeStarted = System.DateTime.Now });
            db.ChallengeResults.Add(new ChallengeResult { GraduateId = bob.GraduateId, ChallengeId = first.ChallengeId, ChallengeStarted = System.DateTime.Now, ChallengeCompleted = System.DateTime.Now, Points = 300 });
            db.SaveChanges();
            db.GraduateBadges.Add(new GraduateBadge { GraduateId = ada.GraduateId, ChallengeBadgeId = badge.ChallengeBadgeId });
            db.SaveChanges();

            var dashboard = Backend.Read(Backend.Get("api/graduate?token=ada"));

            Assert.Equal("Ada", (string) dashboard["Firstname"]);
            // The long-lived token handed back is expected to equal the one sent.
            Assert.Equal("ada", (string) dashboard["Token"]);
            // 150 is Ada's 100 result points plus the 50 of her badge.
            Assert.Equal(150, (int) dashboard["TotalPoints"]);
            // Position counts the graduates with more points, plus one: only Bob's 300 beats 150,
            // giving 2.
            Assert.Equal(2, (int) dashboard["Position"]);
            Assert.Equal(2, (int) dashboard["TotalGrads"]);
            // Only the first challenge has a completed result.
            Assert.Equal(1, (int) dashboard["NumChallengesCompleted"]);
            Assert.True((bool) dashboard["HasBegun"]);
            Assert.True((bool) dashboard["CompletedPuzzle"]);
            var challenges = dashboard["Challenges"];
            Assert.Equal(new[] { "First", "Second", "Third" }, challenges.Select(x => (string) x["Name"]));
            // Only Second, started but not completed, is expected to be playable.
            Assert.Equal(new[] { false, true, false }, challenges.Select(x => (bool) x["AvailableToPlay"]));
            // Both totals for First include the badge, so they read 150 though the challenge
            // stores 100.
            Assert.Equal(150, (int) challenges[0]["TotalChallengePoints"]);
            Assert.Equal(150, (int) challenges[0]["MaxPossiblePoints"]);
            // The badge name "Quick One" is expected in lowercase with a hyphen.
            Assert.Equal("quick-one", (string) dashboard["Badges"].Single(x => (bool) x["Obtained"])["BadgeName"]);
            // Top graduates run from most points down, and only the first is the winner.
            Assert.Equal(new[] { "Bob:300:True", "Ada:150:False" },
                dashboard["TopGraduates"].Select(x => x["Firstname"] + ":" + x["TotalPoints"] + ":" + x["Winner"]));
        }

        [Fact]
        public void ThinkerType_IsRecordedAndGrantsItsBadge()
        {
            var db = Backend.Reset();
            db.Graduates.Add(new Graduate { FacebookId = "1", Firstname = "Ada" });
            // The badge belongs to thinker type 2 with requirement 0; no challenge row is seeded
            // for it.
            db.ChallengeBadges.Add(new ChallengeBadge { ChallengeId = 2, ThinkerType = 2, Name = "Dreamer", Points = 20, Requirement = 0 });
            db.SaveChanges();

            var dashboard = Backend.Read(Backend.Post("api/graduate", new { Token = "ada", ThinkerType = 2 }));

            Assert.Equal(2, (int) dashboard["ThinkerType"]);
            Assert.True((bool) dashboard["CompletedPuzzle"]);
            // The 20 points come from the badge alone, as Ada has no results.
            Assert.Equal(20, (int) dashboard["TotalPoints"]);
            Assert.True((bool) dashboard["Badges"].Single()["Obtained"]);
            Assert.Equal(2, new RenmeRaEntities().Graduates.Single().ThinkerType);
        }

        [Fact]
        public void UnregisteredGraduate_IsNotFound()
        {
            Backend.Reset();

            // Token "cyd" signs in Facebook user "3", for whom no graduate row exists.
            var response = Backend.Get("api/graduate?token=cyd");

            Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
            Assert.Equal("Graduate not registered", response.ReasonPhrase);
        }
    }
}
