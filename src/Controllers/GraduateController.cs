using System.Linq;
using System.Web.Http;
using GradBackend.Business;
using GradBackend.Data;
using GradBackend.ViewModels;

namespace GradBackend.Controllers
{
    /// <summary>
    /// The graduate's dashboard and thinker type.
    /// </summary>
    [RoutePrefix("api/graduate")]
    public class GraduateController : ApiController
    {
        /// <summary>
        /// An instance of <see cref="BusinessRequirements"/>; goes to the database for us.
        /// </summary>
        private readonly BusinessRequirements _business = new BusinessRequirements();

        /// <summary>
        /// Gets the dashboard of a graduate.
        /// </summary>
        /// <param name="token">The facebook access token of the graduate.</param>
        /// <returns>The <see cref="GraduateViewModel"/> of the graduate.</returns>
        [Route("")]
        public GraduateViewModel Get(string token)
        {
            return GetDashboard(_business.GetGraduate(token), token);
        }

        /// <summary>
        /// Records the thinker type of a graduate, which grants that type's badge.
        /// </summary>
        /// <param name="viewModel">The Token and ThinkerType of the graduate.</param>
        /// <returns>The <see cref="GraduateViewModel"/> of the graduate.</returns>
        [Route("")]
        public GraduateViewModel Post(GraduateViewModel viewModel)
        {
            var graduate = _business.GetGraduate(viewModel.Token);

            graduate.ThinkerType = viewModel.ThinkerType;
            _business.SaveGraduateType(graduate);

            return GetDashboard(graduate, viewModel.Token);
        }

        /// <summary>
        /// Fills the dashboard of a graduate.
        /// </summary>
        /// <param name="graduate">The <see cref="Graduate"/>.</param>
        /// <param name="token">The facebook access token of the graduate.</param>
        /// <returns>The <see cref="GraduateViewModel"/> of the graduate.</returns>
        private GraduateViewModel GetDashboard(Graduate graduate, string token)
        {
            var viewModel = new GraduateViewModel
            {
                Id = graduate.GraduateId,
                Firstname = graduate.Firstname,
                ThinkerType = graduate.ThinkerType,
                Token = _business.GetLongAccessToken(token),
                Badges = _business.GetBadges(graduate),
                HasBegun = graduate.ChallengeResults.Any(),
                CompletedPuzzle = graduate.ThinkerType != 0
            };

            viewModel.Challenges = _business.GetChallenges(graduate, viewModel.Badges);
            viewModel.TotalPoints = _business.GetPoints(viewModel);
            viewModel.NumChallengesCompleted = viewModel.Challenges.Count(x => x.Played);

            var ranking = _business.GetRanking();

            viewModel.TotalGrads = ranking.Count;
            viewModel.Position = ranking.Count(x => x.TotalPoints > viewModel.TotalPoints) + 1;
            viewModel.TopGraduates = ranking.Take(10).ToList();

            return viewModel;
        }
    }
}
