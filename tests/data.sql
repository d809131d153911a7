-- Test data, loaded after db/schema.sql.
-- tuser's group g1 is granted, in system type T, all programs but C and A3; G only in system type X.
-- tnone has no groups; troot is in the root group of system type T.
insert into SYS_USER values ('tuser', 'Test User'), ('tnone', 'No Groups'), ('troot', 'Test Root');
insert into SYS_GRPUSER values ('T', 'g1', 'tuser', now(), 'test'), ('T', 'root', 'troot', now(), 'test');
insert into SYS_PGM values
    ('A', 'A', 'a.aspx', 'map/a.aspx', 'tab', 2, null, 'y', 'y', '0'),
    ('B', 'B', 'b.aspx', '', 'self', 1, '', 'y', 'y', '0'),
    ('A1', 'A1', 'a1.aspx', '', 'tab', 2, 'A', 'y', 'y', '0'),
    ('A2', 'A2', 'a2.aspx', '', 'tab', 1, 'A', 'y', 'y', '0'),
    ('A3', 'A3', 'a3.aspx', '', 'tab', 3, 'A', 'y', 'y', '0'),
    ('C', 'C', 'c.aspx', '', 'tab', 3, null, 'y', 'y', '0'),
    ('D', 'D', 'd.aspx', '', 'tab', 4, null, 'y', 'n', '0'),
    ('E', 'E', 'e.aspx', '', 'tab', 5, null, 'n', 'y', '0'),
    ('F', 'F', 'f.aspx', '', 'tab', 6, null, 'y', 'y', '1'),
    ('G', 'G', 'g.aspx', '', 'tab', 7, null, 'y', 'y', '0'),
    ('S', 'S', 's.aspx', '', 'tab', 8, 'S', 'y', 'y', '0'),
    ('Q', 'Customer''s orders', 'q.aspx', '', 'tab', 9, null, 'y', 'y', '0');
insert into SYS_PGMGRP (PG_SYSTYPE, PG_PGMID, PG_GRPID)
    select 'T', PGM_ID, 'g1' from SYS_PGM where PGM_ID in ('A', 'B', 'A1', 'A2', 'D', 'E', 'F', 'S', 'Q')
    union all select 'X', 'G', 'g1';
