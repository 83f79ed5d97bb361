-- Database schema of the bond bid page (PostgreSQL). Column names are the ones the page reads.
drop table if exists bid_series, bid, user_session, user_acl, admin_user, client_beneficiary, client_product, client,
    depository_participant, groups, bond_client_type, client_type, category_series, app_category, collection_bank,
    bond_exchange, bond_series, bond, registrar, bank, messages cascade;
drop sequence if exists application_no_seq;

create table registrar (
    nregistrarid integer primary key,
    sregistrarabbr varchar(20) not null,
    sregistrarname varchar(200) not null
);

create table bond (
    sbondcode varchar(20) primary key,
    sbondname varchar(200) not null,
    sratingagency varchar(100) not null default '',
    srating varchar(20) not null default '',
    nregistrarid integer references registrar,
    sleadmanager varchar(200) not null default '',
    sinvestdetails varchar(500) not null default '',
    sotherdetails varchar(500) not null default ''
);

create table bond_series (
    nseriesid integer primary key,
    sbondcode varchar(20) not null references bond,
    sseriesname varchar(50) not null,
    nfacevalue numeric(12,2) not null,
    ninterestrate numeric(6,2),
    spaymentfreq varchar(50),
    smaturity varchar(50),
    nmaturityamount numeric(12,2),
    syieldonmaturity varchar(20),
    syieldonbuyback varchar(20),
    nbuybackamount numeric(12,2),
    sbuybackdate varchar(50),
    sbuybackfacility varchar(3) not null default 'N'
);

create table bond_exchange (
    sbondcode varchar(20) not null references bond,
    nexchangeid integer not null,
    sexchangecode varchar(20) not null
);

create table collection_bank (
    sbondcode varchar(20) not null references bond,
    sbankname varchar(100) not null,
    sbranch varchar(100) not null
);

create table app_category (
    sbondcode varchar(20) not null references bond,
    nappcategorycode integer not null,
    sappcategorydesc varchar(100) not null,
    sappshortdesc varchar(20) not null,
    dtstartdate timestamp not null,
    dtenddate timestamp not null,
    primary key (sbondcode, nappcategorycode)
);

create table category_series (
    sbondcode varchar(20) not null,
    nappcategorycode integer not null,
    nseriesid integer not null references bond_series,
    ninterestrate numeric(6,2) not null,
    nminbonds integer not null,
    nmultiple integer not null,
    foreign key (sbondcode, nappcategorycode) references app_category
);

create table client_type (
    sclienttypecode varchar(10) primary key,
    sclienttypename varchar(100) not null,
    bactive boolean not null default true
);

-- client types mapped to a bond per category, with the amount limit and its condition
-- (1: above, 2: below, 3: at least, 4: at most)
create table bond_client_type (
    sbondcode varchar(20) not null,
    nappcategorycode integer not null,
    sclienttypecode varchar(10) not null references client_type,
    namountlimit integer,
    nlimitcondition integer,
    foreign key (sbondcode, nappcategorycode) references app_category
);

create table groups (
    sgroupid varchar(10) primary key,
    sgroupname varchar(100) not null
);

create table depository_participant (
    sdpid varchar(8) primary key,
    sdpname varchar(100) not null
);

create table client (
    sclientid varchar(20) not null,
    sgroupid varchar(10) not null references groups,
    sfirstname varchar(100) not null,
    slastname varchar(100) not null default '',
    span varchar(10) not null,
    saddress1 varchar(300) not null default '',
    ssubbrokercode varchar(20) not null default '',
    sclienttypecode varchar(10) not null references client_type,
    bactive boolean not null default true,
    bodinuser boolean not null default false,
    nipobalance numeric(14,2) not null default 0,
    primary key (sclientid, sgroupid)
);

create table client_product (
    sclientid varchar(20) not null,
    sgroupid varchar(10) not null,
    nproductid integer not null,
    foreign key (sclientid, sgroupid) references client
);

create table client_beneficiary (
    sclientid varchar(20) not null,
    sgroupid varchar(10) not null,
    sdpid varchar(8) not null references depository_participant,
    sbeneficiaryid varchar(16) not null,
    sremark varchar(50) not null default '',
    foreign key (sclientid, sgroupid) references client
);

create table admin_user (
    suserid varchar(20) primary key,
    sgroupid varchar(10) not null default ''
);

create table user_acl (
    suserid varchar(20) not null references admin_user,
    nacl integer not null
);

create table bank (
    sbankid varchar(10) primary key,
    sbankname varchar(100) not null,
    bactive boolean not null default true
);

create table messages (
    smsgcode varchar(20) primary key,
    smsgtext varchar(500) not null
);

create table user_session (
    ssessionkey varchar(64) primary key,
    suserid varchar(20) not null,
    sgroupid varchar(10) not null,
    dtcreated timestamp not null default now()
);

create sequence application_no_seq start 5000001;

create table bid (
    napplicationno bigint primary key,
    sbondcode varchar(20) not null references bond,
    sclientid varchar(20) not null default '',
    sgroupid varchar(10) not null default '',
    sclienttypecode varchar(10) not null,
    nappcategorycode integer not null,
    sfirstname varchar(100) not null default '',
    slastname varchar(100) not null default '',
    span varchar(10) not null default '',
    saddress1 varchar(300) not null default '',
    sbrokercode varchar(20) not null default '',
    ssubbrokercode varchar(20) not null default '',
    sdpid varchar(8) not null default '',
    sdpname varchar(100) not null default '',
    sbeneficiaryid varchar(16) not null default '',
    bodinuser boolean not null default false,
    bmanualclient boolean not null default false,
    bexternalapplication boolean not null default false,
    npaymentmode integer not null,
    schequeno varchar(10),
    smicrcode varchar(9),
    schequebranch varchar(10),
    dtchequedate date,
    spgreferenceno varchar(50),
    ntotalamount numeric(16,2) not null,
    senteredbyclientid varchar(20) not null default '',
    senteredbygroupid varchar(10) not null default '',
    dtentered timestamp not null default now(),
    dtmodified timestamp
);

create table bid_series (
    napplicationno bigint not null references bid on delete cascade,
    nseriesid integer not null references bond_series,
    sseriesname varchar(50) not null,
    nnoofbonds integer not null,
    sbuybackfacility varchar(1) not null,
    nseriestotalamount numeric(16,2) not null,
    nrevisionno integer not null default 0
);
