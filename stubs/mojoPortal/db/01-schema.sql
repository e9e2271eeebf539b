-- Host stand-in: the CMS's own tables (site, pages, modules on pages, module settings, users, friendly URLs,
-- content meta, commerce report, tax classes, countries, the indexing queue).
create table mp_sites (
  siteid int primary key,
  siteguid uuid not null unique,
  sitename text not null,
  defaultemailfromaddress text not null default '',
  defaultfromemailalias text not null default '',
  defaultcountryguid uuid,
  commercereportviewroles text not null default 'Admins;',
  isserveradminsite boolean not null default true,
  captchaprovider text not null default 'SimpleMathCaptchaProvider',
  recaptchaprivatekey text not null default '',
  recaptchapublickey text not null default ''
);
create table mp_pages (
  pageid int primary key,
  pageguid uuid not null unique,
  siteid int not null references mp_sites(siteid),
  pagename text not null,
  url text not null default '',
  viewroles text not null default 'All Users;',
  editroles text not null default 'Admins;',
  sortorder int not null default 0
);
create table mp_modules (
  moduleid int primary key,
  moduleguid uuid not null unique,
  siteid int not null references mp_sites(siteid),
  featureguid uuid not null,
  featurename text not null,
  moduletitle text not null,
  controlsrc text not null,
  editroles text not null default ''
);
create table mp_pagemodules (
  pageid int not null references mp_pages(pageid) on delete cascade,
  moduleid int not null references mp_modules(moduleid) on delete cascade,
  panename text not null,
  moduleorder int not null default 0,
  primary key (pageid, moduleid)
);
create table mp_modulesettings (
  moduleid int not null references mp_modules(moduleid) on delete cascade,
  settingname text not null,
  settingvalue text not null default '',
  controlsrc text,
  primary key (moduleid, settingname)
);
create table mp_users (
  userid int primary key,
  userguid uuid not null unique,
  siteid int not null references mp_sites(siteid),
  name text not null,
  email text not null unique,
  password text not null,
  roles text not null default ''
);
create table mp_friendlyurls (
  urlid serial primary key,
  siteid int not null,
  siteguid uuid not null,
  pageguid uuid,
  friendlyurl text not null unique,
  realurl text not null
);
create table mp_geocountries (
  guid uuid primary key,
  name text not null,
  isocode2 text not null
);
create table mp_taxclasses (
  guid uuid primary key,
  siteguid uuid not null,
  title text not null,
  description text not null default ''
);
create table mp_commercereport (
  rowguid uuid primary key,
  siteguid uuid not null,
  moduleguid uuid not null,
  moduletitle text not null default '',
  orderguid uuid not null,
  userguid uuid,
  username text not null default '',
  useremail text not null default '',
  itemname text not null default '',
  quantity int not null default 1,
  subtotal numeric(15,4) not null default 0,
  orderdateutc timestamp not null default now()
);
create table mp_contentmeta (
  guid uuid primary key,
  siteguid uuid not null,
  moduleguid uuid not null,
  contentguid uuid not null,
  name text not null default '',
  scheme text not null default '',
  langcode text not null default '',
  dir text not null default '',
  metacontent text not null default '',
  sortrank int not null default 3,
  createdby uuid,
  lastmodby uuid,
  lastmodutc timestamp not null default now()
);
create table mp_contentmetalinks (
  guid uuid primary key,
  siteguid uuid not null,
  moduleguid uuid not null,
  contentguid uuid not null,
  rel text not null default '',
  href text not null default '',
  hreflang text not null default '',
  sortrank int not null default 3,
  createdby uuid,
  lastmodby uuid,
  lastmodutc timestamp not null default now()
);
create table mp_indexingqueue (
  rowid serial primary key,
  providername text not null,
  itemguid uuid,
  isdeleted boolean not null default false,
  queuedutc timestamp not null default now()
);
