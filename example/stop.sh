#!/usr/bin/env bash
# Stops what start.sh started: the site's FastCGI server, nginx and MariaDB.
pkill -f fastcgi-mono-server4
nginx -s stop
mysqladmin shutdown
rm -f /etc/nginx/conf.d/exemplo.conf
