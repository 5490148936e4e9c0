-- MapView database schema. Run once, statement by statement (split on ';'), when the database file
-- is created. Ids are GUID strings unless noted.
CREATE TABLE Database_Version (version TEXT NOT NULL);
CREATE TABLE Site (
    site_id TEXT PRIMARY KEY,
    site_name TEXT NOT NULL,
    site_path TEXT NOT NULL,
    favorite_ind INTEGER,
    online_last_pos_latitude REAL,
    online_last_pos_longitude REAL,
    online_zoom_level INTEGER,
    online_maptype TEXT);
CREATE TABLE Location (
    location_id TEXT PRIMARY KEY,
    site_id TEXT NOT NULL,
    location_name TEXT NOT NULL,
    latitude REAL,
    longitude REAL,
    marker_type_id INTEGER,
    marker_image TEXT,
    marker_size INTEGER,
    lock_ind INTEGER);
CREATE TABLE Marker_Type (
    marker_type_id INTEGER PRIMARY KEY,
    marker_name TEXT NOT NULL,
    marker_image TEXT NOT NULL,
    "group" INTEGER NOT NULL,
    sort_order INTEGER NOT NULL,
    research INTEGER NOT NULL);
CREATE TABLE Keyword (
    keyword_id TEXT PRIMARY KEY,
    name TEXT NOT NULL,
    keyword_type TEXT NOT NULL);
CREATE TABLE Keyword_Possible_Value (
    keyword_possible_value_id TEXT PRIMARY KEY,
    keyword_id TEXT NOT NULL,
    possible_value TEXT NOT NULL,
    sort_order INTEGER NOT NULL,
    hidden INTEGER NOT NULL);
CREATE TABLE Image (
    image_id TEXT PRIMARY KEY,
    location_id TEXT NOT NULL,
    file_name TEXT NOT NULL,
    image_datetime TEXT,
    file_modified TEXT);
CREATE TABLE Image_Keyword (
    image_keyword_id TEXT PRIMARY KEY,
    image_id TEXT NOT NULL,
    keyword_id TEXT NOT NULL);
CREATE TABLE Image_Keyword_Chosen_Value (
    image_keyword_chosen_value_id TEXT PRIMARY KEY,
    image_keyword_id TEXT NOT NULL,
    keyword_possible_value_id TEXT NOT NULL);
CREATE TABLE Drawing (
    drawing_id TEXT PRIMARY KEY,
    site_id TEXT NOT NULL,
    drawing_type_id INTEGER NOT NULL,
    line_color TEXT,
    fill_color TEXT);
CREATE TABLE Drawing_Point (
    drawing_point_id INTEGER PRIMARY KEY AUTOINCREMENT,
    drawing_id TEXT NOT NULL,
    sort_order INTEGER NOT NULL,
    latitude REAL NOT NULL,
    longitude REAL NOT NULL);
-- Marker types (seed): the pins the online map's toolbar offers, ordered by group, then sort_order.
-- Group 1 is equipment, 2 deer sign, 3 animals. research = 1 marks the standard set shown unless
-- all markers are asked for. Marker type 1 is the one used when a marker's image matches none.
INSERT INTO Marker_Type (marker_type_id, marker_name, marker_image, "group", sort_order, research) VALUES (1, 'Camera', 'Camera.png', 1, 1, 1);
INSERT INTO Marker_Type (marker_type_id, marker_name, marker_image, "group", sort_order, research) VALUES (2, 'Stand', 'Stand.png', 1, 2, 1);
INSERT INTO Marker_Type (marker_type_id, marker_name, marker_image, "group", sort_order, research) VALUES (3, 'Feeder', 'Feeder.png', 1, 3, 1);
INSERT INTO Marker_Type (marker_type_id, marker_name, marker_image, "group", sort_order, research) VALUES (4, 'Blind', 'Blind.png', 1, 4, 0);
INSERT INTO Marker_Type (marker_type_id, marker_name, marker_image, "group", sort_order, research) VALUES (5, 'Scrape', 'Scrape.png', 2, 1, 1);
INSERT INTO Marker_Type (marker_type_id, marker_name, marker_image, "group", sort_order, research) VALUES (6, 'Rub', 'Rub.png', 2, 2, 1);
INSERT INTO Marker_Type (marker_type_id, marker_name, marker_image, "group", sort_order, research) VALUES (7, 'Bedding', 'Bedding.png', 2, 3, 1);
INSERT INTO Marker_Type (marker_type_id, marker_name, marker_image, "group", sort_order, research) VALUES (8, 'Trail', 'Trail.png', 2, 4, 0);
INSERT INTO Marker_Type (marker_type_id, marker_name, marker_image, "group", sort_order, research) VALUES (9, 'Buck', 'Buck.png', 3, 1, 0);
INSERT INTO Marker_Type (marker_type_id, marker_name, marker_image, "group", sort_order, research) VALUES (10, 'Doe', 'Doe.png', 3, 2, 0);
-- Keyword definitions (seed)
-- The three keywords filled in from the pictures themselves when they are loaded
-- (Metadata.EnsureLatestImageDataIsInDatabase), and the Hit List shows their values. Camera
-- location values are the location folders' names, added as pictures arrive.
INSERT INTO Keyword (keyword_id, name, keyword_type) VALUES ('ebf7e865-cca8-4c8d-8993-b5874cb365f9', 'Camera Temperature', 'EXIF_CAMERA_TEMP');
INSERT INTO Keyword (keyword_id, name, keyword_type) VALUES ('7137ef19-04c4-48e1-a5b2-e714eec77e26', 'Time of Day', 'EXIF_IMAGE_DATETIME');
INSERT INTO Keyword (keyword_id, name, keyword_type) VALUES ('05ecd534-73a3-4310-b583-7564ce9b9545', 'Camera Location', 'EXIF_LOCATION');
INSERT INTO Keyword_Possible_Value (keyword_possible_value_id, keyword_id, possible_value, sort_order, hidden) VALUES ('be5b1e24-d007-49bf-b4e3-8edbab51b2fe', 'ebf7e865-cca8-4c8d-8993-b5874cb365f9', 'Below 32°F', 1, 0);
INSERT INTO Keyword_Possible_Value (keyword_possible_value_id, keyword_id, possible_value, sort_order, hidden) VALUES ('be59dade-d0c9-4fd0-8804-d83f94d9f824', 'ebf7e865-cca8-4c8d-8993-b5874cb365f9', '32-49°F', 2, 0);
INSERT INTO Keyword_Possible_Value (keyword_possible_value_id, keyword_id, possible_value, sort_order, hidden) VALUES ('815a32bd-db77-4649-abfd-2c3740629eac', 'ebf7e865-cca8-4c8d-8993-b5874cb365f9', '50-69°F', 3, 0);
INSERT INTO Keyword_Possible_Value (keyword_possible_value_id, keyword_id, possible_value, sort_order, hidden) VALUES ('fff35351-6683-4be5-988f-608cc5856806', 'ebf7e865-cca8-4c8d-8993-b5874cb365f9', '70°F and above', 4, 0);
INSERT INTO Keyword_Possible_Value (keyword_possible_value_id, keyword_id, possible_value, sort_order, hidden) VALUES ('855ae19f-b409-43c7-88df-a0c909fb0480', '7137ef19-04c4-48e1-a5b2-e714eec77e26', 'Morning', 1, 0);
INSERT INTO Keyword_Possible_Value (keyword_possible_value_id, keyword_id, possible_value, sort_order, hidden) VALUES ('3c0943ce-f6a4-41b8-a8ce-c23a07ddb5fc', '7137ef19-04c4-48e1-a5b2-e714eec77e26', 'Midday', 2, 0);
INSERT INTO Keyword_Possible_Value (keyword_possible_value_id, keyword_id, possible_value, sort_order, hidden) VALUES ('0c6dc9f7-1eed-42d0-881c-f9dd73c184a4', '7137ef19-04c4-48e1-a5b2-e714eec77e26', 'Evening', 3, 0);
INSERT INTO Keyword_Possible_Value (keyword_possible_value_id, keyword_id, possible_value, sort_order, hidden) VALUES ('d0b1caa3-5e15-4ffa-ac8e-8173e8327175', '7137ef19-04c4-48e1-a5b2-e714eec77e26', 'Night', 4, 0);
