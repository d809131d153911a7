-- Schema of the site's tables, with a little demo data.
create table SYS_USER (
    USER_ID varchar(20), USER_NAME varchar(50)
);
create table SYS_GRP (
    GRP_SYSTYPE varchar(20), GRP_ID varchar(20), GRP_NAME varchar(50), GRP_TYPE varchar(20), GRP_BC varchar(20),
    GRP_SC varchar(20), GRP_ORDER int, GRP_UPDDATE timestamp, GRP_UPDUSER varchar(20)
);
create table SYS_GRPUSER (
    GU_SYSTYPE varchar(20), GU_GRPID varchar(20), GU_USERID varchar(20), GU_UPDDATE timestamp, GU_UPDUSER varchar(20)
);
create table SYS_PGM (
    PGM_ID varchar(20), PGM_NAME varchar(50), PGM_URL varchar(200), PGM_SITEMAPURL varchar(200), PGM_OPEN varchar(10),
    PGM_ORDER int, PGM_PARENT varchar(20), PGM_INMENU varchar(1), PGM_ENABLED varchar(1), PGM_TESTING varchar(1)
);
create table SYS_PGMGRP (
    PG_SYSTYPE varchar(20), PG_PGMID varchar(20), PG_GRPID varchar(20), PG_UPDDATE timestamp, PG_UPDUSER varchar(20)
);

-- demo signs in to system type web with rights to two programs; admin is in the root group but has
-- no rights yet, so in system type web or new the main page offers the first-time setup.
insert into SYS_USER values ('demo', 'Demo User'), ('admin', 'Admin');
insert into SYS_GRP values ('web', 'users', 'Users', 'role', '', '', 1, now(), 'demo');
insert into SYS_GRPUSER values ('web', 'users', 'demo', now(), 'demo'), ('web', 'root', 'admin', now(), 'admin');
insert into SYS_PGM values
    ('01-01-01', 'Frame', 'ShowInIframe.aspx?url=LogOut.aspx%3Fmsg%3Dlastminute', '', 'tab', 1, null, 'y', 'y', '0'),
    ('01-03-04', 'Scripts', 'ScriptsManager.aspx', '', 'tab', 2, null, 'y', 'y', '0'),
    ('01-03-05', 'Log out', 'LogOut.aspx?msg=self', '', 'self', 3, null, 'y', 'y', '0');
insert into SYS_PGMGRP values ('web', '01-01-01', 'users', now(), 'demo'), ('web', '01-03-04', 'users', now(), 'demo');
