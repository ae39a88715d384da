/*
 * Entity for a challenge, stored through the Challenges set of RenmeRaEntities; its badges are
 * reached through the virtual ChallengeBadges collection.
 */
using System.Collections.Generic;

namespace GradBackend.Data
{
    public class Challenge
    {
        public int ChallengeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public byte ChallengeType { get; set; }
        public int? Stage { get; set; }
        public int MaxPossiblePoints { get; set; }

        public virtual ICollection<ChallengeBadge> ChallengeBadges { get; set; }
    }
}
