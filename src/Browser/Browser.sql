-- Views of the data grid per employee (NULL: public) and program, used by ViewHandlerSql.
CREATE TABLE BrowserViews (
	Id int IDENTITY(1,1) NOT NULL PRIMARY KEY,
	EmployeeId int NULL,
	ProgramKey nvarchar(255) NOT NULL,
	Name nvarchar(255) NOT NULL,
	Configuration nvarchar(max) NOT NULL
)
GO
CREATE PROCEDURE SYS_BrowserViews_Get
	@EmployeeId int = NULL,
	@ProgramKey nvarchar(255) = NULL
AS
SET NOCOUNT ON;
SELECT Id, EmployeeId, ProgramKey, Name, Configuration FROM BrowserViews
WHERE ProgramKey = @ProgramKey AND (EmployeeId = @EmployeeId OR EmployeeId IS NULL)
ORDER BY Name;
GO
CREATE PROCEDURE SYS_BrowserView_Persist
	@Id int = NULL,
	@EmployeeId int = NULL,
	@ProgramKey nvarchar(255) = NULL,
	@Name nvarchar(255) = NULL,
	@Configuration nvarchar(max) = NULL
AS
SET NOCOUNT ON;
UPDATE BrowserViews SET EmployeeId = @EmployeeId, ProgramKey = @ProgramKey, Name = @Name, Configuration = @Configuration
WHERE Id = @Id;
INSERT INTO BrowserViews (EmployeeId, ProgramKey, Name, Configuration)
SELECT @EmployeeId, @ProgramKey, @Name, @Configuration WHERE @Id IS NULL;
RETURN COALESCE(@Id, CAST(SCOPE_IDENTITY() AS int));
GO
CREATE PROCEDURE SYS_BrowserView_Delete
	@Id int = NULL
AS
DELETE FROM BrowserViews WHERE Id = @Id;
GO
