-- The store the app ships (algorithms.base.dll beside this file is this schema, empty): the tables
-- the app's own SQL names. Bill holds only the columns the in-use checks read.
CREATE TABLE CategoryRoot (Id TEXT PRIMARY KEY, Code TEXT, Name TEXT NOT NULL, Description TEXT, Rank INT);
CREATE TABLE CategoryChild (Id TEXT PRIMARY KEY, ParentId TEXT NOT NULL, Code TEXT, Name TEXT NOT NULL, Description TEXT, Rank INT);
CREATE TABLE Member (Id TEXT PRIMARY KEY, Name TEXT NOT NULL, Description TEXT);
CREATE TABLE Borrower (Id TEXT PRIMARY KEY, Name TEXT NOT NULL, Description TEXT);
CREATE TABLE Bill (Id TEXT PRIMARY KEY, Recurrence TEXT, Schedule TEXT, Label TEXT, Category TEXT);
