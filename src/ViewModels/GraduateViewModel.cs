/*
 * Gathers a graduate's profile, score and progress into one object graph, with nested lists of
 * challenge, badge and top-graduate view models.
 */
using System.Collections.Generic;

namespace GradBackend.ViewModels
{
    public class GraduateViewModel
    {
        public int Id { get; set; }
        public string Firstname { get; set; }
        public byte ThinkerType { get; set; }
        public string Token { get; set; }
        public int TotalPoints { get; set; }
        /// <summary>
        /// Nullable, so a graduate can be shown without a ranking position.
        /// </summary>
        public long? Position { get; set; }
        public int TotalGrads { get; set; }
        public int NumChallengesCompleted { get; set; }
        public bool HasBegun { get; set; }
        public bool CompletedPuzzle { get; set; }
        public List<ChallengeViewModel> Challenges { get; set; }
        public List<BadgeViewModel> Badges { get; set; }
        public List<TopGraduateViewModel> TopGraduates { get; set; }
    }
}
