/*
 * One entry of the top-graduates list: full name, nullable points total and winner flag.
 */
namespace GradBackend.ViewModels
{
    public class TopGraduateViewModel
    {
        public string Firstname { get; set; }
        public string Surname { get; set; }
        public int? TotalPoints { get; set; }
        public bool Winner { get; set; }
    }
}
