/*
 * Entity for a graduate, matched to a Facebook user by FacebookId; ThinkerType 0 means no type is
 * recorded yet, and results and badges hang off the virtual collections.
 */
using System.Collections.Generic;

namespace GradBackend.Data
{
    public class Graduate
    {
        public int GraduateId { get; set; }
        public string FacebookId { get; set; }
        public string Firstname { get; set; }
        public string Surname { get; set; }
        public byte ThinkerType { get; set; }

        public virtual ICollection<ChallengeResult> ChallengeResults { get; set; }
        public virtual ICollection<GraduateBadge> GraduateBadges { get; set; }
    }
}
