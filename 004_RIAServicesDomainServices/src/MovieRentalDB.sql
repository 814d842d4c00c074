-- SQLite schema of the MovieRentalDB database (no rows).
CREATE TABLE "Categories" (
    "CategoryID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Description" nvarchar NOT NULL
);
CREATE TABLE "Employees" (
    "EmployeeID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "UserName" nvarchar NOT NULL,
    "Password" nvarchar NOT NULL,
    "Email" nvarchar NOT NULL,
    "FirstName" nvarchar NOT NULL,
    "LastName" nvarchar NOT NULL,
    "DateOfBirth" datetime NOT NULL
);
CREATE TABLE "Members" (
    "MemberID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Name" nvarchar NOT NULL,
    "FirstName" nvarchar NOT NULL,
    "DateOfBirth" datetime NOT NULL
);
CREATE TABLE "Movies" (
    "MovieID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Title" nvarchar NOT NULL,
    "Director" nvarchar NOT NULL,
    "TrailerLocation" nvarchar,
    "CategoryID" int NOT NULL,
    "DatePublished" datetime NOT NULL,
    CONSTRAINT "FK_Movie_Category" FOREIGN KEY ("CategoryID") REFERENCES "Categories" ("CategoryID")
);
CREATE TABLE "RentalHistories" (
    "RentalHistoryID" INTEGER PRIMARY KEY AUTOINCREMENT,
    "DateOut" datetime,
    "DateReturned" datetime,
    "MovieID" int NOT NULL,
    "MemberID" int NOT NULL,
    "EmployeeID" int NOT NULL,
    CONSTRAINT "FK_RentalHistory_Employee" FOREIGN KEY ("EmployeeID") REFERENCES "Employees" ("EmployeeID"),
    CONSTRAINT "FK_RentalHistory_Member" FOREIGN KEY ("MemberID") REFERENCES "Members" ("MemberID"),
    CONSTRAINT "FK_RentalHistory_Movie" FOREIGN KEY ("MovieID") REFERENCES "Movies" ("MovieID")
);
