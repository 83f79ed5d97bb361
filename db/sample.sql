-- Sample data of the bond bid page: empties and fills the tables. Dates are relative to now().
truncate bid_series, bid, user_session, user_acl, admin_user, client_beneficiary, client_product, client,
    depository_participant, groups, bond_client_type, client_type, category_series, app_category, collection_bank,
    bond_exchange, bond_series, bond, registrar, bank, messages cascade;
select setval('application_no_seq', 5000001, false);

insert into registrar values (1, 'LINK', 'Link Intime India Pvt Ltd'), (2, 'KFIN', 'KFin Technologies Ltd');

insert into bond values
 ('NHAI2026', 'NHAI Tax Free Bonds 2026', 'Crisil', 'AAA', 1, 'Axis Capital Ltd', 'Minimum 10 bonds', 'Secured, redeemable, non-convertible'),
 ('REC2026', 'REC Capital Gain Bonds 2026', 'Icra', 'AA+', 2, 'SBI Capital Markets', 'Minimum 5 bonds', 'Non-convertible');

insert into bond_series values
 (101, 'NHAI2026', 'Series I', 1000, 7.35, 'Annual', '10 Years', 1000, '7.35%', '', null, '', 'N'),
 (102, 'NHAI2026', 'Series II', 1000, 7.50, 'Annual', '15 Years', 1000, '7.50%', '', null, '', 'N'),
 (103, 'NHAI2026', 'Series III', 1000, 7.60, 'Cumulative', '20 Years', 4400, '7.60%', '7.40%', 2100, '5 years from allotment', 'Y'),
 (201, 'REC2026', 'Series A', 10000, 5.25, 'Annual', '5 Years', 10000, '5.25%', '', null, '', 'N');

insert into bond_exchange values ('NHAI2026', 98, 'NHAI26'), ('NHAI2026', 99, '961234'), ('REC2026', 99, '962345');

insert into collection_bank values ('NHAI2026', 'State Bank of India', 'Fort, Mumbai'), ('NHAI2026', 'HDFC Bank', 'Kamala Mills'),
 ('REC2026', 'Axis Bank', 'Worli');

insert into app_category values
 ('NHAI2026', 1, 'Retail Individual Investors', 'RII', now() - interval '5 days', now() + interval '10 days'),
 ('NHAI2026', 2, 'High Networth Individuals', 'HNI', now() - interval '5 days', now() + interval '10 days'),
 ('NHAI2026', 3, 'Non Institutional Investors', 'NII', now() + interval '5 days', now() + interval '20 days'),
 ('NHAI2026', 4, 'Qualified Institutional Buyers', 'QIB', now() - interval '20 days', now() - interval '2 days'),
 ('REC2026', 1, 'Retail Individual Investors', 'RII', now() - interval '3 days', now() + interval '30 days');

insert into category_series values
 ('NHAI2026', 1, 101, 7.35, 10, 5), ('NHAI2026', 1, 102, 7.50, 10, 5), ('NHAI2026', 1, 103, 7.60, 10, 5),
 ('NHAI2026', 2, 101, 7.10, 20, 10), ('NHAI2026', 2, 102, 7.25, 20, 10),
 ('NHAI2026', 3, 101, 7.00, 10, 1),
 ('NHAI2026', 4, 101, 6.90, 10, 1),
 ('REC2026', 1, 201, 5.25, 5, 1);

insert into client_type values ('RI', 'Retail Individual', true), ('HNI', 'High Networth Individual', true),
 ('NRI', 'Non Resident Indian', true);

insert into bond_client_type values
 ('NHAI2026', 1, 'RI', 1000000, 4), ('NHAI2026', 3, 'RI', 1000000, 4), ('NHAI2026', 4, 'RI', 1000000, 4),
 ('NHAI2026', 2, 'HNI', 1000000, 1), ('NHAI2026', 3, 'HNI', 1000000, 1),
 ('REC2026', 1, 'RI', null, null);

insert into groups values ('G01', 'Mumbai Branch'), ('G02', 'Delhi Branch');

insert into depository_participant values ('IN300095', 'HDFC Bank Ltd'), ('12010900', 'Axis Securities Ltd'),
 ('IN301549', 'ICICI Bank Ltd');

insert into client values
 ('C1001', 'G01', 'Ravi', 'Kumar', 'ABCDE1234F', '12 Marine Drive, Mumbai', 'SB01', 'RI', true, false, 500000),
 ('C1002', 'G01', 'Sunil', 'Shah', 'BCDEF2345G', '4 Park Street, Kolkata', 'SB01', 'RI', false, false, 100000),
 ('C1003', 'G01', 'Anita', 'Rao', 'CDEFG3456H', '7 MG Road, Pune', 'SB02', 'RI', true, false, 200000),
 ('C1004', 'G01', 'Peter', 'Dsouza', 'DEFGH4567J', '9 Beach Road, Goa', '', 'NRI', true, false, 300000),
 ('C2001', 'G02', 'Meena', 'Gupta', 'EFGHI5678K', '21 Janpath, Delhi', 'SB05', 'HNI', true, true, 5000000);

insert into client_product values ('C1001', 'G01', 8), ('C1002', 'G01', 8), ('C1004', 'G01', 8), ('C2001', 'G02', 8),
 ('C1003', 'G01', 1);

insert into client_beneficiary values
 ('C1001', 'G01', 'IN300095', '12345678', 'Primary'),
 ('C1001', 'G01', '12010900', '1201090000123456', 'Secondary'),
 ('C1004', 'G01', 'IN301549', '87654321', 'Primary'),
 ('C2001', 'G02', '12010900', '1201090000654321', 'Primary');

insert into admin_user values ('ADMIN1', ''), ('ADMIN2', 'G01'), ('ADMIN3', '');
insert into user_acl values ('ADMIN1', 308), ('ADMIN2', 308);

insert into bank values ('B01', 'State Bank of India', true), ('B02', 'HDFC Bank', true), ('B03', 'Old Closed Bank', false);

insert into messages values
 ('WA287', 'Invalid Client Id'),
 ('BOND11', 'Error occured while retrieving client details. Please try again.'),
 ('BOND14', 'Client not allowed to do Bonds Transaction'),
 ('IPO26', 'A bid with the same PAN already exists for this issue. Click Confirm to place this bid as well.');
