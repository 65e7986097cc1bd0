-- Schema of the highscore database that Evolution.DatabaseConnector (src/DatabaseConnector.cs) reads and writes.
-- Load it into the database named by HIGHSCORE_DB_NAME: mariadb highscore < 001_Evolution/highscore.sql

-- Lookup rows; checkTableID adds each enum value (ID) with its name.
CREATE TABLE IF NOT EXISTS level (ID INT PRIMARY KEY, Name VARCHAR(64) NOT NULL);
CREATE TABLE IF NOT EXISTS difficulty (ID INT PRIMARY KEY, Name VARCHAR(64) NOT NULL);
CREATE TABLE IF NOT EXISTS PointType (ID INT PRIMARY KEY, Name VARCHAR(64) NOT NULL);
CREATE TABLE IF NOT EXISTS weapon (ID INT PRIMARY KEY, Name VARCHAR(64) NOT NULL);
CREATE TABLE IF NOT EXISTS animals (ID INT PRIMARY KEY, Name VARCHAR(64) NOT NULL);
CREATE TABLE IF NOT EXISTS hitzone (ID INT PRIMARY KEY, Name VARCHAR(64) NOT NULL);

CREATE TABLE IF NOT EXISTS user (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  NickName VARCHAR(64) NOT NULL UNIQUE,
  Password VARCHAR(64),
  Email VARCHAR(255)
);
-- The guest user: InsertMissionData falls back to user 44, LoginAsGuest reads it by name.
INSERT IGNORE INTO user (ID, NickName) VALUES (44, 'Guest');

CREATE TABLE IF NOT EXISTS mission (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  UserID INT NOT NULL,
  LevelID INT NOT NULL,
  DiffID INT NOT NULL,
  PointsFeather INT NOT NULL DEFAULT 0,
  PointsHunt INT NOT NULL DEFAULT 0,
  PointsMisc INT NOT NULL DEFAULT 0,
  PointsTracking INT NOT NULL DEFAULT 0,
  PointsTimer INT NOT NULL DEFAULT 0,
  PointsOverall INT NOT NULL DEFAULT 0,
  Time INT NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS missiontopointtype (
  MissionID INT NOT NULL, PointTypeID INT NOT NULL, Points INT NOT NULL,
  PRIMARY KEY (MissionID, PointTypeID)
);
CREATE TABLE IF NOT EXISTS missions_start (MissionID INT PRIMARY KEY);
CREATE TABLE IF NOT EXISTS missions_lost (MissionID INT PRIMARY KEY);
CREATE TABLE IF NOT EXISTS missions_quit (MissionID INT PRIMARY KEY);
CREATE TABLE IF NOT EXISTS missions_won (MissionID INT PRIMARY KEY);
CREATE TABLE IF NOT EXISTS missions_overall (
  LevelID INT NOT NULL,
  UserID INT NOT NULL,
  PointsFeather INT NOT NULL DEFAULT 0,
  PointsHunt INT NOT NULL DEFAULT 0,
  PointsMisc INT NOT NULL DEFAULT 0,
  PointsTracking INT NOT NULL DEFAULT 0,
  PointsTimer INT NOT NULL DEFAULT 0,
  PointsOverall INT NOT NULL DEFAULT 0,
  Time INT NOT NULL DEFAULT 0,
  PRIMARY KEY (LevelID, UserID)
);

CREATE TABLE IF NOT EXISTS ranking_overallpoints (
  UserID INT NOT NULL, PointTypeID INT NOT NULL, Points INT NOT NULL,
  PRIMARY KEY (UserID, PointTypeID)
);
CREATE TABLE IF NOT EXISTS ranking_count (
  UserID INT NOT NULL, AnimalID INT NOT NULL, LevelID INT NOT NULL, WeaponID INT NOT NULL, Count INT NOT NULL,
  PRIMARY KEY (UserID, AnimalID, LevelID, WeaponID)
);
CREATE TABLE IF NOT EXISTS ranking_weapondata (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  UserID INT NOT NULL, WeaponID INT NOT NULL, ThrowCount INT NOT NULL,
  UNIQUE (UserID, WeaponID)
);
CREATE TABLE IF NOT EXISTS weapondatatohitzone (
  WeaponDataID INT NOT NULL, HitzoneID INT NOT NULL, Count INT NOT NULL,
  PRIMARY KEY (WeaponDataID, HitzoneID)
);
