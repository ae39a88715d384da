/*
 * Entity Framework context over the five entity sets, built from the connection string named
 * RenmeRaEntities; each new instance reads the database afresh.
 */
using System.Data.Entity;
using MySql.Data.Entity;

namespace GradBackend.Data
{
    /// <summary>
    /// The graduate challenge's database, over MariaDB; Schema.sql creates its tables.
    /// </summary>
    [DbConfigurationType(typeof(MySqlEFConfiguration))]
    public class RenmeRaEntities : DbContext
    {
        static RenmeRaEntities()
        {
            // A null initializer stops Entity Framework from creating or altering tables, so the
            // context relies on the schema already in place.
            Database.SetInitializer<RenmeRaEntities>(null);
        }

        public RenmeRaEntities()
            : base("name=RenmeRaEntities")
        {
        }

        public virtual DbSet<Challenge> Challenges { get; set; }
        public virtual DbSet<ChallengeBadge> ChallengeBadges { get; set; }
        public virtual DbSet<ChallengeResult> ChallengeResults { get; set; }
        public virtual DbSet<Graduate> Graduates { get; set; }
        public virtual DbSet<GraduateBadge> GraduateBadges { get; set; }
    }
}
