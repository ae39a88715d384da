/*
 * Pairs a challenge result id with a first name, token, answers text and points score.
 */
namespace GradBackend.ViewModels
{
    public class ChallengeResultViewModel
    {
        public int ChallengeResultId { get; set; }
        public string Firstname { get; set; }
        public string Token { get; set; }
        public string Answers { get; set; }
        public int Points { get; set; }
    }
}
