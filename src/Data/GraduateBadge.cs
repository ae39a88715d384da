/*
 * Entity Framework entity linking one graduate to one challenge badge. The badge key is required,
 * but the graduate key is nullable, so a row may have no graduate.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity.Spatial;

namespace GradBackend.Data
{
    public class GraduateBadge
    {
        public int GraduateBadgeId { get; set; }
        public int? GraduateId { get; set; }
        public int ChallengeBadgeId { get; set; }

        public virtual ChallengeBadge ChallengeBadge { get; set; }
        public virtual Graduate Graduate { get; set; }
    }
}
