-- Host stand-in: the CMS's own tables (site, pages, modules on pages, module settings, users, friendly URLs).
create table mp_sites (
  siteid int primary key,
  siteguid uuid not null unique,
  sitename text not null,
  defaultemailfromaddress text not null default '',
  defaultfromemailalias text not null default '',
  defaultcountryguid uuid,
  commercereportviewroles text not null default 'Admins;',
  isserveradminsite boolean not null default true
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
