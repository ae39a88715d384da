-- The tables of RenmeRaEntities, for MariaDB. EF does not create them.
CREATE TABLE IF NOT EXISTS Graduates (
    GraduateId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    FacebookId VARCHAR(64) NOT NULL UNIQUE,
    Firstname VARCHAR(100),
    Surname VARCHAR(100),
    ThinkerType TINYINT UNSIGNED NOT NULL DEFAULT 0
) CHARACTER SET utf8mb4;

CREATE TABLE IF NOT EXISTS Challenges (
    ChallengeId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    Name VARCHAR(100) NOT NULL,
    Description TEXT,
    ChallengeType TINYINT UNSIGNED NOT NULL,
    Stage INT,
    MaxPossiblePoints INT NOT NULL DEFAULT 0
) CHARACTER SET utf8mb4;

-- ChallengeId has no foreign key: a thinker type's badge has that type as its ChallengeId.
CREATE TABLE IF NOT EXISTS ChallengeBadges (
    ChallengeBadgeId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ChallengeId INT NOT NULL,
    ThinkerType TINYINT UNSIGNED NOT NULL,
    Name VARCHAR(100) NOT NULL,
    Points INT NOT NULL DEFAULT 0,
    Stage INT NOT NULL DEFAULT 0,
    Requirement INT NOT NULL DEFAULT 0
) CHARACTER SET utf8mb4;

CREATE TABLE IF NOT EXISTS ChallengeResults (
    ChallengeResultId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    GraduateId INT NOT NULL REFERENCES Graduates (GraduateId),
    ChallengeId INT NOT NULL REFERENCES Challenges (ChallengeId),
    ChallengeStarted DATETIME NOT NULL,
    ChallengeCompleted DATETIME,
    Days INT NOT NULL DEFAULT 0,
    Points INT NOT NULL DEFAULT 0,
    Answers TEXT
) CHARACTER SET utf8mb4;

CREATE TABLE IF NOT EXISTS GraduateBadges (
    GraduateBadgeId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    GraduateId INT REFERENCES Graduates (GraduateId),
    ChallengeBadgeId INT NOT NULL REFERENCES ChallengeBadges (ChallengeBadgeId)
) CHARACTER SET utf8mb4;
