-- The smartfinger database: the users and their fingerprint templates, as the forms' queries use them.
CREATE TABLE dbo.login (
    fID int NOT NULL PRIMARY KEY,
    nam nvarchar(50) NULL,
    family nvarchar(50) NULL,
    userpass nvarchar(50) NULL
);
CREATE TABLE dbo.FingerprintTemplates (
    UserId bigint NOT NULL,
    Template varbinary(8000) NOT NULL,
    TemplateSize int NOT NULL
);
