/*
 * Flattened view of one challenge badge for a graduate, combining the badge's names, its
 * challenge, points, stage and whether it was obtained.
 */
namespace GradBackend.ViewModels
{
    public class BadgeViewModel
    {
        public int ChallengeBadgeId { get; set; }
        public int ChallengeId { get; set; }
        public string ChallengeName { get; set; }
        public string BadgeName { get; set; }
        public string BadgeNiceName { get; set; }
        public int Points { get; set; }
        public bool Obtained { get; set; }
        public int Stage { get; set; }
    }
}
