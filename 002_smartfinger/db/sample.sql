-- Sample users: one with a first and a last name, one with a first name alone.
INSERT INTO dbo.login (fID, nam, family, userpass) VALUES (1, 'Ali', 'Rezaei', 'ali');
INSERT INTO dbo.login (fID, nam, family, userpass) VALUES (2, 'Sara', NULL, 'sara');
