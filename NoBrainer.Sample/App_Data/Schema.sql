-- The sample's database: Mono's SqliteMembershipProvider reads Users, SingleRepository the rest.
CREATE TABLE Users (
    pId UNIQUEIDENTIFIER NOT NULL PRIMARY KEY,
    Username TEXT NOT NULL,
    ApplicationName TEXT NOT NULL,
    Email TEXT,
    Comment TEXT,
    Password TEXT NOT NULL,
    PasswordQuestion TEXT,
    PasswordAnswer TEXT,
    IsApproved BOOLEAN,
    LastActivityDate DATETIME,
    LastLoginDate DATETIME,
    LastPasswordChangedDate DATETIME,
    CreationDate DATETIME,
    IsOnLine BOOLEAN,
    IsLockedOut BOOLEAN,
    LastLockedOutDate DATETIME,
    FailedPasswordAttemptCount INTEGER,
    FailedPasswordAttemptWindowStart DATETIME,
    FailedPasswordAnswerAttemptCount INTEGER,
    FailedPasswordAnswerAttemptWindowStart DATETIME
);

CREATE TABLE Posts (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    BlogId INTEGER NOT NULL,
    UserId UNIQUEIDENTIFIER NOT NULL,
    Title TEXT NOT NULL,
    Body TEXT NOT NULL,
    Status INTEGER NOT NULL
);

CREATE TABLE Tags (
    ID INTEGER PRIMARY KEY AUTOINCREMENT,
    Name TEXT NOT NULL UNIQUE
);

CREATE TABLE PostTags (
    PostId INTEGER NOT NULL REFERENCES Posts (ID),
    TagId INTEGER NOT NULL REFERENCES Tags (ID),
    PRIMARY KEY (PostId, TagId)
);

-- The seeded member (see README.md): demo, password demo1234 (passwordFormat Clear).
INSERT INTO Users (pId, Username, ApplicationName, Email, Comment, Password, IsApproved, LastActivityDate, LastLoginDate,
    LastPasswordChangedDate, CreationDate, IsOnLine, IsLockedOut, LastLockedOutDate, FailedPasswordAttemptCount,
    FailedPasswordAttemptWindowStart, FailedPasswordAnswerAttemptCount, FailedPasswordAnswerAttemptWindowStart)
VALUES (X'8759123FC49A0D4F9756087C06CAE4B1', 'demo', '/', 'demo@localhost', '', 'demo1234', 1, '2026-01-01 00:00:00',
    '2026-01-01 00:00:00', '2026-01-01 00:00:00', '2026-01-01 00:00:00', 0, 0, '2026-01-01 00:00:00', 0,
    '2026-01-01 00:00:00', 0, '2026-01-01 00:00:00');
