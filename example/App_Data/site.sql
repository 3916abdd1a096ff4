-- The site's schema and a few rows, in SQLite's dialect: the start and the tests make their database from this file.
create table b_config(sitename text, siteurl text);
insert into b_config values('示例站点', 'http://127.0.0.1:8080/');

-- categories: a nested set (lft, rgt); root is the top-level ancestor, depth 0 at the top
create table b_article_categories(id integer primary key autoincrement, name text, root integer, depth integer, parent integer, lft integer, rgt integer, purview integer default 0, link text default '', folder text, hidden integer default 0);
insert into b_article_categories(id, name, root, depth, parent, lft, rgt, purview, link, folder, hidden) values
(1, '首页', 1, 0, 0, 1, 2, 0, '', 'index', 0),
(2, '新闻中心', 2, 0, 0, 3, 8, 0, '', 'news', 0),
(3, '国内新闻', 2, 1, 2, 4, 5, 0, '', 'news', 0),
(4, '国际新闻', 2, 1, 2, 6, 7, 0, '', 'news', 0),
(5, '技术文章', 5, 0, 0, 9, 14, 0, '', 'tech', 0),
(6, '编程', 5, 1, 5, 10, 11, 0, '', 'tech', 0),
(7, '草稿', 5, 1, 5, 12, 13, 0, '', 'tech', 1),
(8, '会员专区', 8, 0, 0, 15, 16, 1, '', 'vip', 0),
(9, '论坛', 9, 0, 0, 17, 18, 0, 'http://bbs.example.com/', 'bbs', 0);

-- articles: state 0 plain, 1 recommended, 2 hot, 3 on top; verify 0/1; link, when set, replaces file-id.aspx
create table b_articles(id integer primary key autoincrement, cid integer, title text, link text default '', file text default 'html/article', state integer default 0, stars integer default 0, verify integer default 1);
insert into b_articles(cid, title, link, state, stars, verify) values
(1, '网站开通公告', '', 3, 5, 1),
(2, '新闻中心说明', '', 0, 1, 1),
(3, '国内要闻一则', '', 2, 3, 1),
(3, '国内简讯', '', 0, 2, 0),
(4, '国际动态', '', 1, 4, 1),
(4, '海外来稿', 'http://www.example.com/', 0, 0, 1),
(6, '入门教程', '', 1, 3, 1),
(8, '会员须知', '', 0, 0, 1);

create table b_links(id integer primary key autoincrement, l_title text, l_url text, l_logo text default '');
insert into b_links(l_title, l_url, l_logo) values
('示例文字链接', 'http://www.example.com/', ''),
('另一文字链接', 'http://www.example.org/', ''),
('示例图片链接', 'http://www.example.net/', 'images/logo.gif');
