using Facebook;
using GradBackend.Controllers;
using GradBackend.Data;
using GradBackend.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;

namespace GradBackend.Business
{
    /// <summary>
    /// Class that goes out the database to retrieve, store or update information.
    /// </summary>
    public class BusinessRequirements
    {
        /// <summary>
        /// An instance of <see cref="RenmeRaEntities"/>; our entities.
        /// </summary>
        private readonly RenmeRaEntities _db = new RenmeRaEntities();

        /// <summary>
        /// Get a <see cref="Graduate"/>, given its facebook access token.
        /// </summary>
        /// <param name="accessToken">The facebook access token of the graduate.</param>
        /// <returns>The <see cref="Graduate"/> linked to the access token.</returns>
        /// <exception cref="HttpResponseException">Throws a 404 response when no graduate is matched.</exception>
        public Graduate GetGraduate(string accessToken)
        {
            var fbClient = new FacebookClient(accessToken);
            dynamic result = fbClient.Get("me");
            //convert results to string
            string fbId = result.id;
            
            Graduate graduate = _db.Graduates.FirstOrDefault(x => x.FacebookId == fbId);

            if (graduate == null)
            {
                var resp = new HttpResponseMessage(HttpStatusCode.NotFound)
                {
                    Content = new StringContent("No graduate with ID = " + fbId),
                    ReasonPhrase = "Graduate not registered"
                };
                throw new HttpResponseException(resp);
            }

            return graduate;
        }

        /// <summary>
        /// This returns the long-living token of any access token
        /// </summary>
        /// <param name="accessToken">The short living token</param>
        /// <returns>The long living access token</returns>
        public string GetLongAccessToken(string accessToken)
        {
            var fbClient = new FacebookClient { AppId = "YOUR_FACEBOOK_APP_ID", AppSecret = "YOUR_FACEBOOK_APP_SECRET" };

            var fbResult = (dynamic) fbClient.Get("oauth/access_token?client_id=" + fbClient.AppId + "&client_secret=" + fbClient.AppSecret + "&grant_type=fb_exchange_token&fb_exchange_token=" + accessToken);

            return fbResult.access_token;

        }
        
        /// <summary>
        /// Gets the list of challenges applicable for this graduate.
        /// </summary>
        /// <param name="graduate">The <see cref="Graduate"/> to get the type from.</param>
        /// <param name="badges">This is a list with all of the badges we received already.</param>
        /// <returns>The list of challenges that applies for this graduate.</returns>
        public List<ChallengeViewModel> GetChallenges(Graduate graduate, List<BadgeViewModel> badges)
        {
            var challenges = _db.Challenges.Where(x => x.ChallengeType == graduate.ThinkerType).ToList();
            var viewModel = new List<ChallengeViewModel>();

            var challengeResults = graduate.ChallengeResults.ToList();

            foreach (var challenge in challenges)
            {
                //Get the challenge result for this challenge
                var result = challengeResults.FirstOrDefault(x => x.ChallengeId == challenge.ChallengeId);

                viewModel.Add(new ChallengeViewModel
                {
                    ChallengeId = challenge.ChallengeId,
                    Description = challenge.Description,
                    Name = challenge.Name,
                    Played = result?.ChallengeCompleted != null,
                    AvailableToPlay = false,
                    ReceivedPoints = result?.Points ?? 0,
                    TotalChallengePoints = result != null ? GetGraduateChallengePoints(result, badges) : 0,
                    Order = challenge.Stage,
                    MaxPossiblePoints = GetMaxPointsForChallenge(challenge),
                    ChallengeStarted = result?.ChallengeStarted
                });
            }

            //Activate the first challenge that hasnt been played
            var firstNotPlayed = viewModel.FirstOrDefault(x => !x.Played);
            if (firstNotPlayed != null)
            {
                firstNotPlayed.AvailableToPlay = true;
            }

            return viewModel;
        }

        /// <summary>
        /// Gets the points that a graduate can accomplish in a challenge.
        /// This method is different from <see cref="GetMaxPointsForChallenge"/> because 
        /// here we have to select one badge per group to sum when it comes to Max. Points a graduate can collect.
        /// </summary>
        /// <param name="result">The <see cref="ChallengeResult"/> of the challenge the graduate proposed to solve.</param>
        /// <param name="badges">The badges obtained by the graduate.</param>
        /// <returns>The number of max points for that challenge.</returns>
        private static int GetGraduateChallengePoints(ChallengeResult result, IEnumerable<BadgeViewModel> badges)
        {
            var badgeViewModels = badges.Where(x => x.ChallengeId == result.ChallengeId).ToList();
            
            return result.Points + badgeViewModels.Sum(challengeBadge => challengeBadge.Points);
        }

        /// <summary>
        /// Returns the actual value the <see cref="Graduate"/> can collect for a given <see cref="Challenge"/>.
        /// </summary>
        /// <param name="challenge">The challenge to get the max. number of points possible</param>
        /// <returns>The actual max. points (0 - max points possible).</returns>
        private static int GetMaxPointsForChallenge(Challenge challenge)
        {
            var points = 0;

            //Get the two bigger challenge badges
            var groupedResults = challenge.ChallengeBadges.OrderByDescending(x => x.Points)
                                        .GroupBy(x => new { x.Name, x.Stage })
                                        .Select(x => x.FirstOrDefault()).Take(2);

            points += challenge.MaxPossiblePoints; //Get the challenge points

            points += groupedResults.Sum(challengeBadge => challengeBadge.Points); //Sum badges points

            return points;
        }

        /// <summary>
        /// Gets a list of badges for a <see cref="Graduate"/>.
        /// </summary>
        /// <remarks>This badges will have a custom flag specifying if a user achieved it or not.</remarks>
        /// <param name="graduate">The <see cref="Graduate"/> to get the badges from.</param>
        /// <returns>A list of <see cref="BadgeViewModel"/>.</returns>
        public List<BadgeViewModel> GetBadges(Graduate graduate)
        {
            var badges = _db.ChallengeBadges.Where(x => x.ThinkerType == graduate.ThinkerType).ToList();
            var badgeViewModels = new List<BadgeViewModel>();

            var graduateBadges = graduate.GraduateBadges.ToList();

            foreach (var badge in badges)
            {
                //Gets the graduate badge result for this challenge badge
                var result = graduateBadges.FirstOrDefault(x => x.ChallengeBadgeId == badge.ChallengeBadgeId);

                badgeViewModels.Add(new BadgeViewModel
                {
                    ChallengeBadgeId = badge.ChallengeBadgeId,
                    ChallengeId = badge.ChallengeId,
                    BadgeName = badge.Name.ToLower().Replace(" ", "-"),
                    Obtained = result != null,
                    Points = result?.ChallengeBadge.Points ?? 0,
                    Stage = badge.Stage,
                    BadgeNiceName = badge.Name
                });
            }

            //Remove duplicates if any based on name and stage
            return badgeViewModels
                .OrderBy(x => x.Stage)
                .ThenBy(x => x.ChallengeName)
                .ThenByDescending(x => x.Points)
                .GroupBy(x => new { x.BadgeName, x.Stage })
                .Select(x => x.FirstOrDefault()).ToList();
        }

        /// <summary>
        /// Gets the total of points the <see cref="Graduate"/> has.
        /// </summary>
        /// <param name="graduate">The <see cref="GraduateViewModel"/> to get the total of points</param>
        /// <returns>The total of points the graduate has.</returns>
        public int GetPoints(GraduateViewModel graduate)
        {
            return graduate.Badges.Where(x => x.Points > 0).Sum(badge => badge.Points) + graduate.Challenges.Where(x => x.ReceivedPoints > 0).Sum(challenge => challenge.ReceivedPoints);
        }

        /// <summary>
        /// Gets all of the graduates, the one with most points first.
        /// </summary>
        /// <returns>A list of <see cref="TopGraduateViewModel"/>, the ones with most points flagged as winners.</returns>
        public List<TopGraduateViewModel> GetRanking()
        {
            var ranking = _db.Graduates.ToList().Select(graduate =>
            {
                var badges = GetBadges(graduate);

                return new TopGraduateViewModel
                {
                    Firstname = graduate.Firstname,
                    Surname = graduate.Surname,
                    TotalPoints = GetPoints(new GraduateViewModel { Badges = badges, Challenges = GetChallenges(graduate, badges) })
                };
            }).OrderByDescending(x => x.TotalPoints).ToList();

            ranking.ForEach(x => x.Winner = x.TotalPoints == ranking[0].TotalPoints);

            return ranking;
        }

        /// <summary>
        /// Gets a challenge and all of the needed information for a <see cref="Graduate"/>.
        /// </summary>
        /// <param name="graduate">The graduate that will start the challenge.</param>
        /// <param name="challengeId">The ID of the challenge.</param>
        /// <returns>A <see cref="ChallengeResult"/></returns>
        /// <exception cref="HttpResponseException">Throws a 404 response when no challenge is matched.</exception>
        public ChallengeResult GetChallenge(Graduate graduate, int challengeId)
        {
            var challenge = _db.Challenges.FirstOrDefault(c => c.ChallengeId == challengeId);

            if (challenge == null)
            {
                var resp = new HttpResponseMessage(HttpStatusCode.NotFound)
                {
                    Content = new StringContent("No challenge with ID = " + challengeId),
                    ReasonPhrase = "Challenge not found"
                };
                throw new HttpResponseException(resp);
            }

            var challengeResults = graduate.ChallengeResults.ToList();

            var result = challengeResults.FirstOrDefault(x => x.ChallengeId == challengeId);

            if (result != null)
            {
                return result;
            }

            var newResult = new ChallengeResult
            {
                GraduateId = graduate.GraduateId,
                ChallengeId = challengeId,
                ChallengeStarted = DateTime.Now
            };

            _db.ChallengeResults.Add(newResult);
            _db.SaveChanges();

            return newResult;
        }

        /// <summary>
        /// Gets a challenge and all of the needed information for a <see cref="Graduate"/>.
        /// </summary>
        /// <param name="graduate">The graduate that will start the challenge.</param>
        /// <returns>A <see cref="ChallengeResult"/>, or null when no challenge is left.</returns>
        [Obsolete("This method is obsolete use GetChallenge(Graduate graduate,int challengeId) instead")]
        public ChallengeResult GetChallengeOld(Graduate graduate)
        {
            var challengeResults = graduate.ChallengeResults.ToList();
            var challenges = _db.Challenges.Where(x => x.ChallengeType == graduate.ThinkerType).ToList();

            //Gets a challenge that is started but not finished
            var result = challengeResults.FirstOrDefault(x => x.ChallengeCompleted == null);

            if (result != null)
            {
                //This graduate has already this available
                return result;
            }

            var challenge = challenges.Where(g => !challengeResults.Select(c => c.ChallengeId).Contains(g.ChallengeId)).FirstOrDefault();

            if (challenge == null)
            {
                //This graduate has done every challenge of their type
                return null;
            }

            var newResult = new ChallengeResult
            {
                GraduateId = graduate.GraduateId,
                ChallengeId = challenge.ChallengeId,
                ChallengeStarted = DateTime.Now
            };

            _db.ChallengeResults.Add(newResult);
            _db.SaveChanges();

            return newResult;
        }

        /// <summary>
        /// Save the result the graduate gave to challenge. Coding one!
        /// </summary>
        /// <param name="result">The <see cref="ChallengeResult"/></param>
        /// <returns>The new <see cref="ChallengeResult"/></returns>
        public ChallengeResult SaveCodingChallenge(ChallengeResult result)
        {
            //Get the number of days, and give one day if it is less than a day
            var days = (DateTime.Now - result.ChallengeStarted).Days == 0 ? 1 : (DateTime.Now - result.ChallengeStarted).Days;

            result.ChallengeCompleted = DateTime.Now;
            result.Days = days;
            result.Points = 100;//This is 80% of the points the graduate should get.

            //Give badge
            GiveBadge(result, days);

            _db.SaveChanges();

            return result;
        }

        /// <summary>
        /// Saves the given post ID that the graduate gave to this owner, if the post is valid obviously!
        /// </summary>
        /// <param name="result">The <see cref="ChallengeResult"/></param>
        /// <param name="token">The access token on behalf of the page to use to validade the post</param>
        /// <param name="postId">The post id the graduate entered.</param>
        /// <returns></returns>
        public ChallengeResult SaveFacebookPostChallenge(ChallengeResult result, string token, string postId)
        {
            var fbClient = new FacebookClient(token);

            if (result.Answers == null || result.Answers != postId)
            {
                result.Answers = postId;
                _db.SaveChanges();
            }

            dynamic fbResult = fbClient.Get(postId);

            //If there is no object with that ID the post isn't available to the graduate
            if (fbResult == null)
            {
                result.Answers = null;//Clear this answer
                _db.SaveChanges();

                return result;
            }

            //Check for at least 10 likes, you can check it out here: 
            //https://developers.facebook.com/docs/graph-api/reference/v2.3/post#fields
            if (fbResult.likes == null)
            {
                return result;
            }

            if (fbResult.likes.data.Count < 10)
            {
                return result;
            }

            //Get the number of days, and give one day if it is less than a day
            var days = (DateTime.Now - result.ChallengeStarted).Days == 0 ? 1 : (DateTime.Now - result.ChallengeStarted).Days;
            
            //Update the challenge result
            result.ChallengeCompleted = DateTime.Now;
            result.Days = days;
            result.Points = 200;//This is the 80% of the points the graduate should get

            //Saves the message the graudate wrote
            result.Answers = fbResult.message;
            
            //Give badge
            GiveBadge(result, days);

            _db.SaveChanges();

            return result;
        }

        /// <summary>
        /// Save the result the graduate gave to challenge. Moves one!
        /// </summary>
        /// <param name="result">The <see cref="ChallengeResult"/></param>
        /// <returns>The new <see cref="ChallengeResult"/></returns>
        public ChallengeResult SaveMovesChallenge(ChallengeResult result)
        {
            //Get the number of days, and give one day if it is less than a day
            var days = (DateTime.Now - result.ChallengeStarted).Days == 0 ? 1 : (DateTime.Now - result.ChallengeStarted).Days;

            var moves = Convert.ToInt32(result.Answers);

            result.ChallengeCompleted = DateTime.Now;
            result.Days = days;
            result.Points = 500 - moves < 0 ? 0 : 500 - moves;

             //Give bonus badge
            if (moves <= 80)
            {
                GiveBadge(result, 80);
            }
            else if (moves >= 80 && moves <= 90)
            {
                GiveBadge(result, 90);
            }
            else if (moves > 90 && moves <= 100)
            {
                GiveBadge(result, 100);
            }
            
             //Give badge
            GiveBadge(result, days);

            _db.SaveChanges();

            return result;
        }

        /// <summary>
        /// Save the result the graduate gave to challenge. Research one!
        /// </summary>
        /// <param name="result">The <see cref="ChallengeResult"/></param>
        /// <returns>The new <see cref="ChallengeResult"/></returns>
        public ChallengeResult SaveResearchChallenge(ChallengeResult result)
        {
            //Get the number of days, and give one day if it is less than a day
            var days = (DateTime.Now - result.ChallengeStarted).Days == 0 ? 1 : (DateTime.Now - result.ChallengeStarted).Days;

            result.ChallengeCompleted = DateTime.Now;
            result.Days = days;
            result.Points = 250;//This is 80% of the points the graduate should get.

            //Give badge
            GiveBadge(result, days);

            _db.SaveChanges();

            return result;
        }

        /// <summary>
        /// Save the result the graduate gave to challenge. Time one!
        /// </summary>
        /// <param name="result">The <see cref="ChallengeResult"/></param>
        /// <returns>The new <see cref="ChallengeResult"/></returns>
        public ChallengeResult SaveTimeChallenge(ChallengeResult result)
        {
            //Get the number of days, and give one day if it is less than a day
            var days = (DateTime.Now - result.ChallengeStarted).Days == 0 ? 1 : ((DateTime.Now - result.ChallengeStarted).Days);
            
            //Get the array of data. First is the day they got it right, second the points they have
            var ans = result.Answers.Split(',');
            var day = Convert.ToInt32(ans.FirstOrDefault());

            var deltaDays = (DateTime.Now - result.ChallengeStarted).Days;
            var deltaHours = (DateTime.Now - result.ChallengeStarted).Hours;
            var deltaMinutes = (DateTime.Now - result.ChallengeStarted).Minutes;

            result.ChallengeCompleted = DateTime.Now;
            result.Days = days;
            var tempPoints = 61 - deltaMinutes;
            //Whenever a user did it in less than an hour give extra points
            if (tempPoints > 0 && deltaDays == 0 && deltaHours == 0)
            {
                result.Points = tempPoints + Convert.ToInt32(ans.LastOrDefault());
            }
            else
            {
                result.Points = Convert.ToInt32(ans.LastOrDefault());
            }
            
            //Give bonus badge
            if (day >= 20)
            {
                GiveBadge(result, 20);
            }
            else if (day >= 10)
            {
                GiveBadge(result, 10);
            }
            
            //Give badge
            GiveBadge(result, 0);

            _db.SaveChanges();

            return result;
        }

        /// <summary>
        /// Save the result the graduate gave to challenge. Binary one!
        /// </summary>
        /// <param name="result">The <see cref="ChallengeResult"/></param>
        /// <returns>The new <see cref="ChallengeResult"/></returns>
        public ChallengeResult SaveBinaryChallenge(ChallengeResult result)
        {
            //Get the number of days, and give one day if it is less than a day
            var days = (DateTime.Now - result.ChallengeStarted).Days == 0 ? 1 : (DateTime.Now - result.ChallengeStarted).Days;
            var hours = (int)(DateTime.Now - result.ChallengeStarted).TotalHours == 0 ? 1 : (int)(DateTime.Now - result.ChallengeStarted).TotalHours;

            result.ChallengeCompleted = DateTime.Now;
            result.Days = days;
            result.Points = 100;//This is 80% of the points the graduate should get.

            //Give badge
            GiveBadge(result, hours);

            _db.SaveChanges();

            return result;
        }

        /// <summary>
        /// Save the result the graduate gave to challenge. Problem-based one!
        /// </summary>
        /// <param name="result">The <see cref="ChallengeResult"/></param>
        /// <returns>The new <see cref="ChallengeResult"/></returns>
        public ChallengeResult SavePatternPuzzle(ChallengeResult result)
        {
            //Get the number of days, and give one day if it is less than a day
            var days = (DateTime.Now - result.ChallengeStarted).Days == 0 ? 1 : (DateTime.Now - result.ChallengeStarted).Days;
            var time = (int)(DateTime.Now - result.ChallengeStarted).TotalMinutes;
            var sec = (int)(DateTime.Now - result.ChallengeStarted).TotalSeconds;
            
            var answers = result.Answers.Split(',');

            var badgeIndex = 0;
            
            //Give us the player answer, he should have finished it within 200 points
            var tempPts = 200 - sec <= 0 ? 0 : 200 - sec;
            if (answers.Length <= 8 && answers.Length > 0)
                result.Points = answers.Length * 15 + tempPts;
            else
                result.Points = 0;

            //Give badge if he completed it in under 3 minutes
            if (time <= 3 && answers.Length == 8)
                badgeIndex = 1;

            result.ChallengeCompleted = DateTime.Now;
            result.Days = days;

            //Give badge
            GiveBadge(result, badgeIndex);

            _db.SaveChanges();

            return result;
        }

        /// <summary>
        /// Save the result the graduate gave to challenge. Problem-based one!
        /// </summary>
        /// <param name="result">The <see cref="ChallengeResult"/></param>
        /// <returns>The new <see cref="ChallengeResult"/></returns>
        public ChallengeResult SavePatternMath(ChallengeResult result)
        {
            //Get the number of days, and give one day if it is less than a day
            var days = (DateTime.Now - result.ChallengeStarted).Days == 0 ? 1 : (DateTime.Now - result.ChallengeStarted).Days;
            var time = (int)(DateTime.Now - result.ChallengeStarted).TotalMinutes;
            
            var answers = result.Answers.Split(',');

            var badgeIndex = 0;
            
            //Give us the player answer, he should have finished it within 200 points
            if(answers.Length <= 5 && answers.Length > 0)
                result.Points = Math.Max(answers.Length * 40 - (time * 10), 0);
            else
                result.Points = 0;

            //Give badge if he completed it in under 10 minutes
            if (answers.Length == 5 && time <= 10)
                badgeIndex = 1;

            result.ChallengeCompleted = DateTime.Now;
            result.Days = days;

            //Give badge
            GiveBadge(result, badgeIndex);

            _db.SaveChanges();

            return result;
        }

        /// <summary>
        /// Save the result the graduate gave to challenge. The Path One!
        /// </summary>
        /// <param name="result">The <see cref="ChallengeResult"/></param>
        /// <returns>The new <see cref="ChallengeResult"/></returns>
        public ChallengeResult SaveThePath(ChallengeResult result)
        {
            //Get the number of days, and give one day if it is less than a day
            var days = (DateTime.Now - result.ChallengeStarted).Days == 0 ? 1 : (DateTime.Now - result.ChallengeStarted).Days;
            var time = (int)(DateTime.Now - result.ChallengeStarted).TotalMinutes;
            var array = result.Answers.Split(',');

            var badgeIndex = 0;

            //Give us the player answer, he should have finished it within 200 points
            result.Points = (200 - time) >= 0 ? 200 - time : 0;
            
            //Give badge if he completed it in under 15 minutes
            if (time <= 15)
                badgeIndex = 1;


            result.ChallengeCompleted = DateTime.Now;
            result.Days = days;

            //Give badge
            GiveBadge(result, badgeIndex);

            _db.SaveChanges();

            return result;
        }

        /// <summary>
        /// Save the result the graduate gave to challenge. The Javascript Ninja one!
        /// </summary>
        /// <param name="result">The <see cref="ChallengeResult"/></param>
        /// <returns>The new <see cref="ChallengeResult"/></returns>
        public ChallengeResult SaveJavascriptNinja(ChallengeResult result)
        {
            //Get the number of days, and give one day if it is less than a day
            var days = (DateTime.Now - result.ChallengeStarted).Days == 0 ? 1 : (DateTime.Now - result.ChallengeStarted).Days;
            var array = result.Answers.Split(',');

            var badgeIndex = 0;

            //Give us the player answer, he should have finished it within 200 points
            result.Points = (200 - days*10) >= 0 ? 200 - days * 10 : 0;
            
            //Give badge if he completed it within a day
            if (days <= 1)
                badgeIndex = 1;


            result.ChallengeCompleted = DateTime.Now;
            result.Days = days;

            //Give badge
            GiveBadge(result, badgeIndex);

            _db.SaveChanges();

            return result;
        }

        /// <summary>
        /// Save the result the graduate gave to challenge. The Quine one!
        /// </summary>
        /// <param name="result">The <see cref="ChallengeResult"/></param>
        /// <returns>The new <see cref="ChallengeResult"/></returns>
        public ChallengeResult SaveQuine(ChallengeResult result)
        {
            //Get the number of days, and give one day if it is less than a day
            var days = (DateTime.Now - result.ChallengeStarted).Days==0?1:(DateTime.Now - result.ChallengeStarted).Days;
            var time = (int)(DateTime.Now - result.ChallengeStarted).TotalMinutes == 0 ? 1 : (int)(DateTime.Now - result.ChallengeStarted).TotalMinutes;
            var array = result.Answers.Split(',');

            var badgeIndex = 0;

            //Give us the player answer, he should have finished it within 200 points
            result.Points = (200 - time) >= 0? 200 - time:0;
            
            //Give badge if his answer is at most 100 characters long
            if (result.Answers.Length <= 100)
                badgeIndex = 1;


            result.ChallengeCompleted = DateTime.Now;
            result.Days = days;

            //Give badge
            GiveBadge(result, badgeIndex);

            _db.SaveChanges();

            return result;
        }

        /// <summary>
        /// Save the result the graduate gave to challenge. The Vile one!
        /// </summary>
        /// <param name="result">The <see cref="ChallengeResult"/></param>
        /// <returns>The new <see cref="ChallengeResult"/></returns>
        public ChallengeResult SaveVile(ChallengeResult result)
        {
            //Get the number of days, and give one day if it is less than a day
            var days = (DateTime.Now - result.ChallengeStarted).Days == 0 ? 1 : (DateTime.Now - result.ChallengeStarted).Days;
            var time = (int)(DateTime.Now - result.ChallengeStarted).TotalMinutes;
            var badgeIndex = 0;

            //Give us the player answer, he should have finished it within 200 points
            result.Points = (30 - time) >= 0 ? 30 - time : 0;

            //Give badge if he completed it in under 10 minutes
            if (time <= 10)
                badgeIndex = 1;


            result.ChallengeCompleted = DateTime.Now;
            result.Days = days;

            //Give badge
            GiveBadge(result, badgeIndex);

            _db.SaveChanges();

            return result;
        }

        /// <summary>
        /// Save the result the graduate gave to challenge. The Circuit one!
        /// </summary>
        /// <param name="result">The <see cref="ChallengeResult"/></param>
        /// <returns>The new <see cref="ChallengeResult"/></returns>
        public ChallengeResult SaveCircuit(ChallengeResult result)
        {
            //Get the number of days, and give one day if it is less than a day
            var days = (DateTime.Now - result.ChallengeStarted).Days == 0 ? 1 : (DateTime.Now - result.ChallengeStarted).Days;
            var time = (int)(DateTime.Now - result.ChallengeStarted).TotalMinutes;
            var badgeIndex = 0;

            //Give us the player answer, he should have finished it within 200 points
            result.Points = (30 - time) >= 0 ? 30 - time : 0;

            //Give badge if he completed it in under 5 minutes
            if (time <= 5)
                badgeIndex = 1;


            result.ChallengeCompleted = DateTime.Now;
            result.Days = days;

            //Give badge
            GiveBadge(result, badgeIndex);

            _db.SaveChanges();

            return result;
        }

        /// <summary>
        /// Save a badge for a given result.
        /// </summary>
        /// <param name="result">The <see cref="ChallengeResult"/></param>
        /// <param name="badgeReq">The required value for the challenge. If it equals zero, give the first one.</param>
        /// <returns>False if the user received the badge. True if he already has it or there is no such badge.</returns>
        public bool GiveBadge(ChallengeResult result, int badgeReq)
        {
            var alreadyObtained = true;

            var badge =
                _db.ChallengeBadges.FirstOrDefault(
                    x => x.ChallengeId == result.ChallengeId && x.Requirement == badgeReq);

            if (badge == null)
            {
                return true;
            }

            var graduateBadge =
                _db.GraduateBadges.FirstOrDefault(
                    x => x.ChallengeBadgeId == badge.ChallengeBadgeId && x.GraduateId == result.GraduateId);

            if (graduateBadge == null)
            {
                _db.GraduateBadges.Add(new GraduateBadge
                {
                    GraduateId = result.GraduateId,
                    ChallengeBadgeId = badge.ChallengeBadgeId
                });

                alreadyObtained = false;
            }

            return alreadyObtained;
        }

        /// <summary>
        /// Simply save changes to DB
        /// </summary>
        public void SaveChanges()
        {
            _db.SaveChanges();
        }

        /// <summary>
        /// Save the graduate type in the DB
        /// <param name="graduate">The <see cref="Graduate"/></param>
        /// </summary>
        public void SaveGraduateType(Graduate graduate)
        {
            GiveBadge(new ChallengeResult
            {
                    GraduateId = graduate.GraduateId,
                    ChallengeId = graduate.ThinkerType
                }, 0);

            _db.SaveChanges();
        }
    }
}
