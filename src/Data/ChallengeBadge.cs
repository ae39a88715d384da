/*
 * Entity for a badge that belongs to one challenge and one thinker type, stored through the
 * ChallengeBadges set.
 */
namespace GradBackend.Data
{
    public class ChallengeBadge
    {
        public int ChallengeBadgeId { get; set; }
        public int ChallengeId { get; set; }
        public byte ThinkerType { get; set; }
        public string Name { get; set; }
        public int Points { get; set; }
        public int Stage { get; set; }
        public int Requirement { get; set; }
    }
}
