-- A small example for CollabGraph.sql: three authors, of whom the first two share two publications.
INSERT INTO Author (author_id, author_name) VALUES (1, 'Ada Lovelace');
INSERT INTO Author (author_id, author_name) VALUES (2, 'Charles Babbage');
INSERT INTO Author (author_id, author_name) VALUES (3, 'Mary Somerville');
INSERT INTO PubAuthors (pub_id, author_id) VALUES (101, 1);
INSERT INTO PubAuthors (pub_id, author_id) VALUES (101, 2);
INSERT INTO PubAuthors (pub_id, author_id) VALUES (102, 1);
INSERT INTO PubAuthors (pub_id, author_id) VALUES (102, 2);
INSERT INTO PubAuthors (pub_id, author_id) VALUES (103, 3);
GO
