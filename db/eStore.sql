-- eStore: the shop's own tables. Each ud_* table holds the rows of the row class of its name
-- (src/eStore/Business/Rows.cs), a column per property; ud_eStoreStore, ud_eStoreCartProduct and
-- ud_eStoreOrderProduct hold the stores, cart items and order items. A store's rows go with it.
create table ud_eStoreStore (
  guid uuid primary key,
  siteguid uuid not null,
  moduleid int not null unique,
  moduleguid uuid not null,
  name text not null default '',
  isclosed boolean not null default false,
  closedmessage text not null default ''
);
create table ud_eStoreCategory (
  categoryid serial primary key,
  moduleid int not null,
  name text not null default '',
  parentid int not null default 0,
  requirecategoryid int not null default 0,
  ordernumber int not null default 0,
  showinmenu boolean not null default true,
  imageurl text not null default ''
);
create view ud_eStoreCategoryList as
  select c.categoryid, c.name, c.parentid as parent, s.siteguid
  from ud_eStoreCategory c join ud_eStoreStore s on s.moduleid = c.moduleid;
create table ud_eStoreProduct (
  guid uuid primary key,
  storeguid uuid not null references ud_eStoreStore(guid) on delete cascade,
  name text not null default '',
  description text not null default '',
  price numeric not null default 0,
  imageurl text not null default '',
  url text not null default '',
  categoryid int not null default 0,
  categoriesid text not null default '',
  isvisible boolean not null default true,
  isspecial boolean not null default false,
  isdonation boolean not null default false,
  isdeleted boolean not null default false,
  maxperorder int not null default -1,
  viewcount int not null default 0,
  sortrank1 int not null default 0,
  sortrank2 int not null default 0,
  taxclassguid uuid not null default '00000000-0000-0000-0000-000000000000',
  metadescription text not null default '',
  metakeywords text not null default '',
  compiledmeta text not null default '',
  created timestamp not null default now(),
  createdby uuid not null default '00000000-0000-0000-0000-000000000000',
  createdfromip text not null default '',
  lastmodified timestamp not null default now(),
  lastmodifiedby uuid not null default '00000000-0000-0000-0000-000000000000',
  lastmodifiedfromip text not null default ''
);
create table ud_eStoreProperty (
  guid uuid primary key,
  moduleid int not null,
  categoryid int not null default 0,
  property text not null default '',
  position text not null default '',
  showpropertyname boolean not null default true,
  unit text not null default '',
  propertytype text not null default 'TextBox',
  propertydef text not null default '',
  cssclass text not null default '',
  issearchable boolean not null default false,
  isdisplayinlistproduct boolean not null default false,
  isglobalproperty boolean not null default false,
  ordernumber int not null default 0
);
create table ud_eStorePropertyValue (
  productguid uuid not null references ud_eStoreProduct(guid) on delete cascade,
  propertyguid uuid not null references ud_eStoreProperty(guid) on delete cascade,
  moduleid int not null,
  propertyvalue text not null default '',
  primary key (productguid, propertyguid)
);
create table ud_eStoreProductImage (
  guid uuid primary key,
  moduleid int not null,
  productguid uuid not null references ud_eStoreProduct(guid) on delete cascade,
  description text,
  imageurl text not null default ''
);
create table ud_eStoreCart (
  cartguid uuid primary key,
  storeguid uuid not null references ud_eStoreStore(guid) on delete cascade,
  userguid uuid,
  created timestamp not null default now()
);
create table ud_eStoreCartProduct (
  cartguid uuid not null references ud_eStoreCart(cartguid) on delete cascade,
  productguid uuid not null references ud_eStoreProduct(guid) on delete cascade,
  quantity int not null default 1,
  primary key (cartguid, productguid)
);
create table ud_eStoreOrder (
  orderguid uuid primary key,
  orderno serial unique,
  storeguid uuid not null references ud_eStoreStore(guid) on delete cascade,
  userguid uuid not null,
  completed timestamp not null default now(),
  -- received (OrderStatus.OrderStatusReceivedGuid) unless set
  statusguid uuid default '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e5002',
  subtotal numeric not null default 0,
  discount numeric not null default 0,
  shippingtotal numeric not null default 0,
  taxtotal numeric not null default 0,
  ordertotal numeric not null default 0,
  customerfirstname text not null default '',
  customeremail text not null default '',
  customeraddressline1 text not null default '',
  customeraddressline2 text not null default '',
  customercity text not null default '',
  customerstate text not null default '',
  customercountry text not null default '',
  customertelephoneday text not null default '',
  billingfirstname text not null default '',
  billingcompany text not null default '',
  billingcity text not null default '',
  billingstate text not null default '',
  billingpostalcode text not null default '',
  billingcountry text not null default '',
  -- the payment method chosen at checkout
  deliverysuburb text not null default '',
  analyticstracked boolean not null default false
);
create table ud_eStoreOrderProduct (
  orderguid uuid not null references ud_eStoreOrder(orderguid) on delete cascade,
  productguid uuid not null,
  name text not null default '',
  productprice numeric not null default 0,
  quantity int not null default 1,
  primary key (orderguid, productguid)
);
create table ud_eStorePoint (
  userid int primary key,
  point bigint not null default 0
);
create table ud_eStorePointDiscount (
  guid uuid primary key,
  rank text not null default '',
  pointmin bigint not null,
  pointmax bigint not null,
  discountrate double precision not null default 0
);
create table ud_BankList (
  id serial primary key,
  accountnumber text not null default '',
  bank text not null default ''
);

-- The store of the seeded store module (module 1 on page 9 of site 1), open.
insert into ud_eStoreStore (guid, siteguid, moduleid, moduleguid, name)
values ('5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e6001', '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e0a01', 1,
        '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e2001', 'eStore demo');

-- One bank account the bank transfer form offers (the admin edits them at /eStore/BankList.aspx).
insert into ud_BankList (accountnumber, bank) values ('0011 0022 0033', 'Demo Bank');
