-- The setup rows that the jobs need.
INSERT INTO Resources.EMPLOYEE (EMPLOYEEKEY, NAME) VALUES (2, 'Move-In Clerk') ON CONFLICT DO NOTHING;
