using System.Configuration;
using System.Linq;
using System.Net;
using System.Web.Http;
using GradBackend.Business;
using GradBackend.Data;
using GradBackend.ViewModels;

namespace GradBackend.Controllers
{
    /// <summary>
    /// Starts the challenges of a graduate and takes their results.
    /// </summary>
    [RoutePrefix("api/challenge")]
    public class ChallengeController : ApiController
    {
        /// <summary>
        /// An instance of <see cref="BusinessRequirements"/>; goes to the database for us.
        /// </summary>
        private readonly BusinessRequirements _business = new BusinessRequirements();

        /// <summary>
        /// Starts a challenge for a graduate, or gives back the one already started.
        /// </summary>
        /// <param name="challengeId">The ID of the challenge.</param>
        /// <param name="token">The facebook access token of the graduate.</param>
        /// <returns>The <see cref="ChallengeResultViewModel"/> of the started challenge.</returns>
        [Route("{challengeId:int}")]
        public ChallengeResultViewModel Get(int challengeId, string token)
        {
            var graduate = _business.GetGraduate(token);

            return GetViewModel(_business.GetChallenge(graduate, challengeId), graduate, token);
        }

        /// <summary>
        /// Saves the result a graduate gave to a started challenge, scored by the rule of its kind.
        /// </summary>
        /// <param name="kind">The kind of challenge, e.g. coding or facebook.</param>
        /// <param name="viewModel">The Token of the graduate, the ChallengeResultId and the Answers.</param>
        /// <returns>The <see cref="ChallengeResultViewModel"/> with the points received.</returns>
        /// <exception cref="HttpResponseException">Throws a 404 response for an unknown kind or result.</exception>
        [Route("{kind}")]
        public ChallengeResultViewModel Post(string kind, ChallengeResultViewModel viewModel)
        {
            var graduate = _business.GetGraduate(viewModel.Token);
            var result = graduate.ChallengeResults.FirstOrDefault(x => x.ChallengeResultId == viewModel.ChallengeResultId);

            if (result == null)
            {
                throw new HttpResponseException(HttpStatusCode.NotFound);
            }

            return GetViewModel(Save(kind, result, viewModel.Answers), graduate, viewModel.Token);
        }

        /// <summary>
        /// Calls the Save method of the given kind of challenge.
        /// </summary>
        /// <param name="kind">The kind of challenge.</param>
        /// <param name="result">The <see cref="ChallengeResult"/> to save.</param>
        /// <param name="answers">The answers the graduate gave; for facebook, the post id.</param>
        /// <returns>The saved <see cref="ChallengeResult"/>.</returns>
        private ChallengeResult Save(string kind, ChallengeResult result, string answers)
        {
            if (kind == "facebook")
            {
                return _business.SaveFacebookPostChallenge(result, ConfigurationManager.AppSettings["FacebookPageToken"], answers);
            }

            result.Answers = answers;

            switch (kind)
            {
                case "coding": return _business.SaveCodingChallenge(result);
                case "moves": return _business.SaveMovesChallenge(result);
                case "research": return _business.SaveResearchChallenge(result);
                case "time": return _business.SaveTimeChallenge(result);
                case "binary": return _business.SaveBinaryChallenge(result);
                case "patternpuzzle": return _business.SavePatternPuzzle(result);
                case "patternmath": return _business.SavePatternMath(result);
                case "thepath": return _business.SaveThePath(result);
                case "javascriptninja": return _business.SaveJavascriptNinja(result);
                case "quine": return _business.SaveQuine(result);
                case "vile": return _business.SaveVile(result);
                case "circuit": return _business.SaveCircuit(result);
                default: throw new HttpResponseException(HttpStatusCode.NotFound);
            }
        }

        /// <summary>
        /// Fills the view model of a challenge result.
        /// </summary>
        /// <param name="result">The <see cref="ChallengeResult"/>.</param>
        /// <param name="graduate">The <see cref="Graduate"/> it belongs to.</param>
        /// <param name="token">The facebook access token of the graduate.</param>
        /// <returns>The <see cref="ChallengeResultViewModel"/>.</returns>
        private static ChallengeResultViewModel GetViewModel(ChallengeResult result, Graduate graduate, string token)
        {
            return new ChallengeResultViewModel
            {
                ChallengeResultId = result.ChallengeResultId,
                Firstname = graduate.Firstname,
                Token = token,
                Answers = result.Answers,
                Points = result.Points
            };
        }
    }
}
