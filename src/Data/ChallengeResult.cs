/*
 * Entity for one graduate's attempt at one challenge; the tests expect ChallengeCompleted to be
 * null once started and set when a submission completes it.
 */
using System;

namespace GradBackend.Data
{
    public class ChallengeResult
    {
        public int ChallengeResultId { get; set; }
        public int GraduateId { get; set; }
        public int ChallengeId { get; set; }
        public DateTime ChallengeStarted { get; set; }
        public DateTime? ChallengeCompleted { get; set; }
        public int Days { get; set; }
        public int Points { get; set; }
        public string Answers { get; set; }
    }
}
