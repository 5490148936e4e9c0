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
