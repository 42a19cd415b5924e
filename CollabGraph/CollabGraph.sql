-- The database that Collaboration Graph reads (T-SQL): the authors, which publications each
-- wrote, and the two stored procedures it calls.
CREATE TABLE Author (
    author_id int NOT NULL PRIMARY KEY,
    author_name nvarchar(200) NOT NULL
);
CREATE TABLE PubAuthors (
    pub_id int NOT NULL,
    author_id int NOT NULL REFERENCES Author (author_id),
    PRIMARY KEY (pub_id, author_id)
);
GO
-- Every author with their id and name.
CREATE PROCEDURE GetAllAuthors
AS
SELECT author_id, author_name FROM Author ORDER BY author_name;
GO
-- The publications that two different authors share, one row each.
CREATE PROCEDURE GetCollaborations @author1 int, @author2 int
AS
SELECT PA1.pub_id FROM PubAuthors AS PA1 JOIN PubAuthors AS PA2 ON PA1.pub_id = PA2.pub_id
WHERE PA1.author_id = @author1 AND PA2.author_id = @author2 AND @author1 <> @author2;
GO
