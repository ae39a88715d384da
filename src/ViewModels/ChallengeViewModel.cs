/*
 * Describes one challenge from a graduate's side: whether it was played, is in progress or can be
 * played, its points, and when it started.
 */
using System;

namespace GradBackend.ViewModels
{
    public class ChallengeViewModel
    {
        public int ChallengeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Played { get; set; }
        public int ReceivedPoints { get; set; }
        public bool AvailableToPlay { get; set; }
        /// <summary>
        /// Nullable, so a challenge may have no place in the ordering.
        /// </summary>
        public int? Order { get; set; }
        public int MaxPossiblePoints { get; set; }
        public bool IsPlaying { get; set; }
        public int TotalChallengePoints { get; set; }
        public DateTime? ChallengeStarted { get; set; }
    }
}
