-- The vendor's rule database (slot 0) of the stand-in: the 17 tables of DbTools' DDL with a
-- small, consistent set of rules, and the tables that dbReaderUtility reads beside them.
CREATE TABLE AutoConnectionCategories ([Key] INT NOT NULL, [RunName] VARCHAR(64), [Items] INT,[Profile] INT,PRIMARY KEY([Key]));
CREATE TABLE AutoConnectionCategoriesItems ([Key] INT NOT NULL, [SubKey] INT NOT NULL,[RunName] VARCHAR(64), [Description] INT,PRIMARY KEY([Key],[SubKey]));
CREATE TABLE AutoConnectionCategoriesItemsDesc ([Key] INT NOT NULL,[SubKey] INT NOT NULL,[RunName] VARCHAR(64),[ConnectionZone] INT,[ModelRolesSet] INT,PRIMARY KEY([Key],[SubKey]));
CREATE TABLE AutoConnectionConfig ([Key] INT NOT NULL,[RunName] VARCHAR(64), [Category] INT, [InputSet] INT, [InputSetConds] INT, [RuleInternalName] VARCHAR(64), [ObjectsOrderForJoints] INT, [OwnerText] VARCHAR(15),PRIMARY KEY([Key]));
CREATE TABLE AutoConnectionGeomConditions ([Key] INT NOT NULL, [RunName] VARCHAR(64), [CondType] INT, [RelativePosition] INT, [MainMemberConnection] INT, [StartAngle] FLOAT(53), [EndAngle] FLOAT(53), [OwnerText] VARCHAR(15),PRIMARY KEY([Key]));
CREATE TABLE AutoConnectionInputObjectCondItems ([Key] INT NOT NULL,[SubKey] INT NOT NULL,[ObjectSubKey1] INT,[ObjectSubKey2] INT,[ObjectSubKey3] INT,[Condition] INT,PRIMARY KEY([Key],[SubKey]));
CREATE TABLE AutoConnectionInputObjectCondSet ([Key] INT NOT NULL,[RunName] VARCHAR(64),[OwnerText] VARCHAR(15),[Items] INT,PRIMARY KEY([Key]));
CREATE TABLE AutoConnectionInputObjects ([Key] INT NOT NULL,[RunName] VARCHAR(64),[ObjectType] INT,[ObjectSpecific] VARCHAR(64),PRIMARY KEY([Key]));
CREATE TABLE AutoConnectionInputSet ([Key] INT NOT NULL,[RunName] VARCHAR(64),[OwnerText] VARCHAR(15),[Items] INT,[Item1] INT,[Item2] INT,[Item3] INT,[Item4] INT,[Item5] INT,[Item6] INT,[Item7] INT,PRIMARY KEY([Key]));
CREATE TABLE AutoConnectionModelRoles ([Key] INT NOT NULL,[RunName] VARCHAR(64),[Items] INT,PRIMARY KEY([Key]));
CREATE TABLE AutoConnectionModelRolesItems ([Key] INT NOT NULL,[SubKey] INT NOT NULL,[ModelRole] VARCHAR(64),PRIMARY KEY([Key],[SubKey]));
CREATE TABLE AutoConnectionObjectsOrderForJoints ([Key] INT NOT NULL,[RunName] VARCHAR(64),[ObjNr] INT,[Obj1] INT,[Obj2] INT,[Obj3] INT,[Obj4] INT,PRIMARY KEY([Key]));
CREATE TABLE AutoConnectionProfiles ([Key] INT NOT NULL,[RunName] VARCHAR(64),[UsedForFiltering] INT,[Owner] VARCHAR(15),PRIMARY KEY([Key]));
CREATE TABLE AutoConnectionRuleSettingsGeneral ([Key] INT NOT NULL,[RuleInternalName] VARCHAR(64),[RuleParamKey] INT,[OwnerText] VARCHAR(15),PRIMARY KEY([Key]));
CREATE TABLE AutoConnectionRuleSettingsProfiles ([Key] INT NOT NULL,[Profile] INT,[RuleInternalName] VARCHAR(64),[RuleParamKey] INT,[OwnerText] VARCHAR(15),PRIMARY KEY([Key]));
CREATE TABLE AutoConnectionRuleSettingsCategories ([Key] INT NOT NULL,[Category] INT,[RuleInternalName] VARCHAR(64),[RuleParamKey] INT,[OwnerText] VARCHAR(15),PRIMARY KEY([Key]));
CREATE TABLE AutoConnectionRuleSettingsConfigurations ([Key] INT NOT NULL,[Category] INT,[InputSet] INT,[InputSetConds] INT,[RuleInternalName] VARCHAR(64),[RuleParamKey] INT,[OwnerText] VARCHAR(15),PRIMARY KEY([Key]));

-- Rules: those with an HRLDefinition have parameter pages, those in Rules2nd are joints.
CREATE TABLE AutoConnectionRules ([RuleInternalName] VARCHAR(64), [TableName] VARCHAR(64));
CREATE TABLE HRLDefinition ([InternalName] VARCHAR(64), [RuleRunName] VARCHAR(64));
CREATE TABLE Rules2nd ([JointID] VARCHAR(64), [JointName] VARCHAR(64));
CREATE TABLE BasePlateDefaults ([Key] INT NOT NULL, [Comment] VARCHAR(64), PRIMARY KEY([Key]));
CREATE TABLE DevelopersIDs ([CompanyText] VARCHAR(15), [RangeStart] INT, [RangeEnd] INT);
CREATE TABLE AutoConnectionParamSetItems_BasePlate ([Key] INT NOT NULL,[ConfigKey] INT,[FilerVersion] INT,[NameOnFiler] VARCHAR(64),[ParamType] INT,[Value] VARCHAR(64),[Override] INT,PRIMARY KEY([Key]));

INSERT INTO AutoConnectionRules VALUES ('BasePlate', 'BasePlateDefaults');
INSERT INTO AutoConnectionRules VALUES ('EndPlate', '-');
INSERT INTO AutoConnectionRules VALUES ('ClipAngle', NULL);
INSERT INTO AutoConnectionRules VALUES ('GussetPlate', NULL);
INSERT INTO AutoConnectionRules VALUES ('BracingToPlate', NULL);
INSERT INTO AutoConnectionRules VALUES ('ShearPlate', NULL);
INSERT INTO HRLDefinition VALUES ('BasePlate', 'Base plate');
INSERT INTO HRLDefinition VALUES ('EndPlate', 'End plate');
INSERT INTO HRLDefinition VALUES ('ClipAngle', 'Clip angle');
INSERT INTO Rules2nd VALUES ('GussetPlate', 'Gusset plate');
INSERT INTO Rules2nd VALUES ('BracingToPlate', 'Bracing to plate');
INSERT INTO Rules2nd VALUES ('ShearPlate', 'Shear plate');
INSERT INTO BasePlateDefaults VALUES (1, 'Light column');
INSERT INTO BasePlateDefaults VALUES (2, 'Heavy column');
INSERT INTO DevelopersIDs VALUES ('DSC', 1, 999);
INSERT INTO DevelopersIDs VALUES ('PARTNER', 5000, 5099);

INSERT INTO AutoConnectionProfiles VALUES (1, 'Standard', 0, 'DSC');
INSERT INTO AutoConnectionProfiles VALUES (2, 'Filter', 1, 'DSC');
INSERT INTO AutoConnectionCategories VALUES (1, 'Beam to column', 1, 1);
INSERT INTO AutoConnectionCategories VALUES (2, 'Column base', 2, 1);
INSERT INTO AutoConnectionCategories VALUES (3, 'Filtered beams', 3, 2);
INSERT INTO AutoConnectionCategoriesItems VALUES (1, 1, 'Column', 1);
INSERT INTO AutoConnectionCategoriesItems VALUES (1, 2, 'Beam', 2);
INSERT INTO AutoConnectionCategoriesItems VALUES (2, 1, 'Column', 3);
INSERT INTO AutoConnectionCategoriesItems VALUES (3, 1, 'Beam', 4);
INSERT INTO AutoConnectionCategoriesItemsDesc VALUES (1, 1, 'Column flange', 1, 1);
INSERT INTO AutoConnectionCategoriesItemsDesc VALUES (2, 1, 'Beam end', 2, 2);
INSERT INTO AutoConnectionCategoriesItemsDesc VALUES (3, 1, 'Column foot', 3, 1);
INSERT INTO AutoConnectionCategoriesItemsDesc VALUES (4, 1, 'Beam end', 2, 2);
INSERT INTO AutoConnectionModelRoles VALUES (1, 'Columns', 1);
INSERT INTO AutoConnectionModelRoles VALUES (2, 'Beams', 2);
INSERT INTO AutoConnectionModelRolesItems VALUES (1, 1, 'Column');
INSERT INTO AutoConnectionModelRolesItems VALUES (2, 1, 'Beam');
INSERT INTO AutoConnectionModelRolesItems VALUES (2, 2, 'Rafter');

INSERT INTO AutoConnectionInputObjects VALUES (1, 'Column', 1, 'I section');
INSERT INTO AutoConnectionInputObjects VALUES (2, 'Beam', 1, 'I section');
INSERT INTO AutoConnectionInputSet VALUES (1, 'Column and beam', 'DSC', 2, 1, 2, -1, -1, -1, -1, -1);
INSERT INTO AutoConnectionInputSet VALUES (2, 'Column alone', 'DSC', 1, 1, -1, -1, -1, -1, -1, -1);
INSERT INTO AutoConnectionGeomConditions VALUES (1, 'Perpendicular', 1, 1, 1, 85.0, 95.0, 'DSC');
INSERT INTO AutoConnectionGeomConditions VALUES (2, 'Vertical', 2, 0, 0, 0.0, 5.0, 'DSC');
INSERT INTO AutoConnectionInputObjectCondSet VALUES (1, 'Beam on flange', 'DSC', 1);
INSERT INTO AutoConnectionInputObjectCondSet VALUES (2, 'Standing column', 'DSC', 2);
INSERT INTO AutoConnectionInputObjectCondItems VALUES (1, 1, 1, 2, -1, 1);
INSERT INTO AutoConnectionInputObjectCondItems VALUES (2, 1, 1, -1, -1, 2);
INSERT INTO AutoConnectionObjectsOrderForJoints VALUES (1, 'Column first', 2, 1, 2, -1, -1);
INSERT INTO AutoConnectionObjectsOrderForJoints VALUES (2, 'Beam first', 2, 2, 1, -1, -1);

INSERT INTO AutoConnectionConfig VALUES (1, '-', 1, 1, 1, 'EndPlate', 1, 'DSC');
INSERT INTO AutoConnectionConfig VALUES (2, '-', 1, 1, 1, 'GussetPlate', 2, 'DSC');
INSERT INTO AutoConnectionConfig VALUES (3, '-', 2, 2, 2, 'BasePlate', 1, 'DSC');
INSERT INTO AutoConnectionConfig VALUES (4, '-', 3, 1, 1, 'ClipAngle', 2, 'DSC');
INSERT INTO AutoConnectionParamSetItems_BasePlate VALUES (1, 3, 1, 'PlateThickness', 2, '20.5', 1);
INSERT INTO AutoConnectionParamSetItems_BasePlate VALUES (2, 3, 1, 'AnchorCount', 1, '4', 1);
INSERT INTO AutoConnectionParamSetItems_BasePlate VALUES (3, 3, 1, 'Material', 3, 'S355', 0);

INSERT INTO AutoConnectionRuleSettingsGeneral VALUES (1, 'BasePlate', 1, 'DSC');
INSERT INTO AutoConnectionRuleSettingsProfiles VALUES (1, 1, 'BasePlate', 2, 'DSC');
INSERT INTO AutoConnectionRuleSettingsCategories VALUES (1, 2, 'BasePlate', 1, 'DSC');
INSERT INTO AutoConnectionRuleSettingsConfigurations VALUES (1, 2, 2, 2, 'BasePlate', 2, 'DSC');
